/*
 * Parses the string, finds its "GameData" object, and passes it to the two-argument Deserialize
 * overload if it has fields.
 */
using System;

namespace LogicEngine;

public static partial class GameData
{
    public static void Deserialize(string data)
    {
        using GStringReader gStringReader = new GStringReader(data);
        if (gStringReader.RootObject == null)
        {
            // With no root object there is nothing to read or free.
            return;
        }

        ReadItem readItem = gStringReader.RootObject.ReadObject("GameData");
        try
        {
            if (readItem != null && readItem.Fields != null && readItem.Fields.Count > 0)
            {
                Deserialize(readItem, true);
            }
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            // Runs even when the overload throws, so the root object is still freed.
            gStringReader.RootObject.Free();
        }
    }
}
