/*
 * Enumerates the value kinds a property can hold. Members take implicit values counting up from 0
 * in declaration order, so inserting or reordering one renumbers every later kind.
 */
namespace DeExtensions
{
    /// <summary>
    /// Value kinds of ELDALIA.GProp.
    /// </summary>
    public enum EPropType
    {
        ptUnknown,
        ptNull,
        ptByte,
        ptShort,
        ptUShort,
        ptInt,
        ptUInt,
        ptLong,
        ptFloat,
        ptDouble,
        ptBool,
        ptString,
        ptArray,
        ptDate,
        ptAction,
        ptCode,
        ptUIN,
        ptObject,
        ptListObj
    }
}
