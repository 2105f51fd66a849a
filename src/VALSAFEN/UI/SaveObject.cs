/*
 * Bundles a GameInfo summary with the packed game, which Utf8Json serializes into bytes. ToJSON
 * then serializes the whole object, summary and bytes together, into one JSON string.
 */
using LogicEngine;
using Sirenix.OdinInspector;
using System;
using Utf8Json;

namespace VALSAFEN.UI
{
    [Serializable]
    public class SaveObject
    {
        public GameInfo GameInfo;
        public byte[] GameByteArray;

        public SaveObject()
        {

        }

        public SaveObject(Game game)
        {
            GameInfo = new GameInfo(game);

            GameByteArray = JsonSerializer.Serialize(SM.Game.PackObject());
        }

        public string ToJSON()
        {
            return JsonSerializer.ToJsonString(this);
        }
    }
}
