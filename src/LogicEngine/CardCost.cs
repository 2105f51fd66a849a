/*
 * Builds the ReadField table used for version-safe binary reading. Each field reader is stored
 * under both keys that SerializeBinVersionSafe writes for that field, so
 * DeserializeFieldVersionSafe can match a record by either key.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Runtime.CompilerServices;
using LogicEngine;

#pragma warning disable 162

namespace LogicEngine
{
    public partial class CardCost
    {
        private delegate void DReadCardCostField(GBufferReader br, CardCost obj);

        private static Dictionary<string, DReadCardCostField> ReadField;

        static CardCost()
        {
            ReadField = new Dictionary<string, DReadCardCostField>();
            // Decodes the same Card markers as DeserializeBin: -1 gives null, and -2 is followed
            // by a static id, where an unknown id also gives null. An id already known to the
            // reader is reused; otherwise a class name follows, and the card is registered before
            // its version-safe body is read.
            ReadField[Utils.GetHash("Card", "CardType")] = ReadField[Utils.GetHash(2704979855741120812L, 6881404800542833625L)] = delegate(GBufferReader br, CardCost obj)
            {
                int t = 0;
                t = br.ReadInt32();
                if (t == -1)
                {
                    obj.Card = null;
                }
                else if (t == -2)
                {
                    long card_obj_id = br.ReadInt64();
                    if (card_obj_id != 0L && ClassCreator.StaticObjects.ContainsKey(card_obj_id))
                    {
                        obj.Card = (CardType)ClassCreator.StaticObjects[card_obj_id];
                    }
                    else
                    {
                        obj.Card = null;
                    }
                }
                else if (br.ContainReadObject(t))
                {
                    obj.Card = (CardType)br.GetReadObject(t);
                }
                else
                {
                    obj.Card = ClassCreator.Create(br.ReadString()) as CardType;
                    if (obj.Card != null)
                    {
                        br.AddToReadObject(t, obj.Card);
                        obj.Card.DeserializeBinVersionSafe(br);
                    }
                }
            };
            // Cost is stored as a plain 32-bit int.
            ReadField[Utils.GetHash("Cost", "int")] = ReadField[Utils.GetHash(9190163355527641000L, 1L)] = delegate(GBufferReader br, CardCost obj)
            {
                obj.Cost = br.ReadInt32();
            };
        }
    }

}
