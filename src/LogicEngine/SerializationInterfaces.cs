using System.Collections.Generic;

namespace LogicEngine
{
    /// <summary>
    /// Packs the object into the pack list of a save (see the generated Pack methods) and returns
    /// the value that refers to it ("Type#num").
    /// </summary>
    public interface IPackable
    {
        object Pack(List<Dictionary<string, object>> packList, long packID);
    }

    public interface IClonable
    {
        object CloneObject();
    }

    /// <summary>
    /// A custom value stored in an ECS entity pool (EntityPool.cs), written to a GBufferWriter.
    /// </summary>
    public interface ISerializeBin
    {
        void SerializeBin(GBufferWriter bw);
    }

    /// <summary>
    /// Markers of the binary formats, stored as int where a HashID or a count would stand.
    /// </summary>
    public enum GSerializer
    {
        Null = -1,
        Ref = -2
    }

    public delegate string DOnGetTagValue<T>(T obj, string tag);

    public delegate void DCBAction<TOwner, TOld, TNew>(TOwner owner, TOld oldValue, TNew newValue);

    public delegate void DAction<T>(T arg);
}
