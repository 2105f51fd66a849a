/*
 * Wraps a single untyped value and gives it loose numeric, text, date and list typing. PropType
 * works out the kind of the boxed value from its runtime type name, and every arithmetic and
 * conversion member switches on that kind. The Plus and Minus overloads rewrite data in place and
 * cast each result back to the value's current kind. The GProp overloads unpack the operand
 * through a private To* converter and then call the typed overload. The implicit operators move
 * values between GProp and plain types in both directions. Combinations that do not fit are
 * reported through Error.AddError instead of being thrown: Plus and Minus then leave data as it
 * was, and the converters return a default value.
 */
using System;
using System.Collections.Generic;

using System.Text;
using LogicEngine;

using DeExtensions;

namespace ELDALIA
{
    public class GProp
    {

        /// <summary>
        /// These are the runtime type short names that PropType matches. They are compared against
        /// Type.Name, so the namespace is ignored, and any type called UIN, GCode, GAction or
        /// GObject matches by its name alone.
        /// </summary>
        private const string name_Int = "Int32";
        private const string name_Short = "Int16";
        private const string name_Long = "Int64";
        private const string name_UInt = "UInt32";
        private const string name_UShort = "UInt16";
        private const string name_Byte = "Byte";
        private const string name_Bool = "Boolean";
        private const string name_Float = "Single";
        private const string name_Double = "Double";
        private const string name_String = "String";
        /// <summary>
        /// Only a one-dimensional byte array reports this name. Other arrays, such as Int32[], fall
        /// through to ptUnknown.
        /// </summary>
        private const string name_Array = "Byte[]";
        private const string name_Date = "DateTime";
        private const string name_Action = "GAction";
        private const string name_Code = "GCode";
        private const string name_UIN = "UIN";
        private const string name_Object = "GObject";
        /// <summary>
        /// Type.Name of a generic type carries the backtick arity, so every List&lt;T&gt; reports
        /// List`1. The element type has to be checked separately.
        /// </summary>
        private const string name_ListObj = "List`1";

        /// <summary>
        /// This holds the wrapped value and is the same storage as the Data property. PropType is
        /// recomputed from it on every read, so a direct write here changes the kind that every
        /// later Plus, Minus or conversion sees.
        /// </summary>
        public object data;

       
        /// <summary>
        /// Maps the stored value to a kind by its exact runtime type name. Subclasses and unlisted
        /// types report ptUnknown. A List is reported as ptListObj only when its element type's
        /// short name is GObject; any other list falls through to ptUnknown. A null value
        /// gives ptNull.
        /// </summary>
        public EPropType PropType {
            get {
                if (data == null) {
                    return EPropType.ptNull;
                }
                if (data != null) {
                    
                    // The kind is recomputed on every call and never cached. Each Plus or Minus
                    // therefore costs a GetType and a string switch, and the error paths call
                    // PropType again when they build their messages.
                    string tname = data.GetType().Name;

                    switch (tname) {
                        case name_Int: {
                                return EPropType.ptInt;
                            }
                        case name_Short: {
                                return EPropType.ptShort;
                            }
                        case name_Long: {
                                return EPropType.ptLong;
                            }
                        case name_UInt: {
                                return EPropType.ptUInt;
                            }
                        case name_UShort: {
                                return EPropType.ptUShort;
                            }
                        case name_Float: {
                                return EPropType.ptFloat;
                            }
                        case name_Double: {
                                return EPropType.ptDouble;
                            }
                        case name_Byte: {
                                return EPropType.ptByte;
                            }
                        case name_Bool: {
                                return EPropType.ptBool;
                            }
                        case name_String: {
                                return EPropType.ptString;
                            }
                        case name_Array: {
                                return EPropType.ptArray;
                            }
                        case name_Date: {
                                return EPropType.ptDate;
                            }
                        case name_Action: {
                                return EPropType.ptAction;
                            }
                        case name_Code: {
                                return EPropType.ptCode;
                            }
                        case name_UIN: {
                                return EPropType.ptUIN;
                            }
                        case name_Object: {
                                return EPropType.ptObject;
                            }
                        case name_ListObj:{
                            // Index 0 always exists here because List`1 has exactly one type
                            // argument. The name compared is the argument's short name, so a
                            // GObject type from any namespace is accepted.
                            string tsubname = data.GetType().GetGenericArguments()[0].Name;
                            if(tsubname == name_Object){
                                return EPropType.ptListObj;
                            }
                            
                            break;
                        }
                    }
                }


                // This is reached by the List`1 break and by any type name missing from the
                // switch, for example a Char, a Dictionary or an Int32[].
                return EPropType.ptUnknown;
            }
        }

        /// <summary>
        /// The setter does no type check, so it accepts any object. An object whose type name is
        /// not listed simply reports ptUnknown, and most Plus, Minus and To* calls then log or
        /// return defaults.
        /// </summary>
        public object Data {
            get {
                return data;
            }
            set {
                data = value; 

            }
        }


        /// <summary>
        /// A new instance is returned on every read, so a caller that changes it with Plus does not
        /// affect any other caller. Its PropType is ptNull.
        /// </summary>
        public static GProp Empty {
            get {
                return new GProp();
            }
        }

        /// <summary>
        /// Returns data only when it already is a T; no numeric conversion is done. For example, a
        /// GProp holding int 5 gives 0 from As&lt;long&gt;(), and null data gives default(T).
        /// </summary>
        public T As<T>() {
            if (data is T) {
                return (T)data;
            }
            return default(T);
        }

        /// <summary>
        /// The result is null when data is null or is not a List&lt;T&gt;. A List&lt;GObject&gt;
        /// read as List&lt;object&gt; also gives null, because generic lists are not covariant.
        /// </summary>
        public List<T> AsList<T>() {
            return data as List<T>;
        }

        /// <summary>
        /// Like AsList, this returns null unless data is a Dictionary with exactly these key and
        /// value types.
        /// </summary>
        public Dictionary<T, E> AsDictionary<T, E>() {
            return data as Dictionary<T, E>;
        }

        /// <summary>
        /// Data stays null, so PropType is ptNull. The first numeric Plus then adopts its operand
        /// as the value, while Minus and Plus(string) log instead.
        /// </summary>
        public GProp() {
            this.data = null;
        }


        /// <summary>
        /// This overload is chosen only when no more specific one fits. Overload resolution sends a
        /// uint to the long constructor and a ushort to the int constructor, so those values are
        /// stored widened and report ptLong or ptInt.
        /// </summary>
        public GProp(object val) {
            this.data = val;
        }


        public GProp(long val) {
            this.data = val;
        }

        public GProp(int val) {
            this.data = val;
        }

        public GProp(bool val) {
            this.data = val;
        }

        public GProp(float val) {
            this.data = val;
        }

        public GProp(double val) {
            this.data = val;
        }

        public GProp(byte val) {
            this.data = val;
        }

        public GProp(short val) {
            this.data = val;
        }

        public GProp(string val) {
            this.data = val;
        }

        /// <summary>
        /// The caller's array reference is stored as is. Later changes to that array show up
        /// through ToArray and the byte[] conversion.
        /// </summary>
        public GProp(byte[] val) {
            this.data = val;
        }

        /// <summary>
        /// The DateTime is boxed as ptDate, which is the only kind Minus(DateTime) accepts.
        /// </summary>
        public GProp(DateTime val) {
            this.data = val;
        }
//plus
        public void Plus(byte val) {
            // Adds in place and keeps the current kind. A null value adopts val as a byte, and
            // each numeric kind casts the sum back to itself. Byte, short and ushort sums are
            // computed as int and then narrowed, so in unchecked arithmetic byte 250 plus 10 is
            // 260 and is stored as 4. Strings, dates, bools and unknown kinds fall through to the
            // error.
            switch (PropType) {
                case EPropType.ptNull: {
                        this.data = val;
                        return;
                    }
                case EPropType.ptByte: {
                        this.data = (byte)((byte)this.data + val);
                        return;
                    }
                case EPropType.ptInt: {
                        this.data = (int)this.data + val;
                        return;
                    }
                case EPropType.ptLong: {
                        this.data = (long)this.data + val;
                        return;
                    }
                case EPropType.ptFloat: {
                        // A float plus a byte stays float, so the value keeps any fraction it
                        // already had.
                        this.data = (float)this.data + val;
                        return;
                    }
                case EPropType.ptDouble: {
                        this.data = (double)this.data + val;
                        return;
                    }
                case EPropType.ptShort: {
                        this.data = (short)((short)this.data + val);
                        return;
                    }
                case EPropType.ptUInt: {
                        // A uint plus a byte is computed as uint, so a sum past 4294967295 wraps
                        // around to small values.
                        this.data = (uint)this.data + val;
                        return;
                    }
                case EPropType.ptUShort: {
                        this.data = (ushort)((ushort)this.data + val);
                        return;
                    }

            }
            // This is reached only by kinds that have no case above, such as ptString, ptDate or
            // ptBool. Data keeps its old value.
            Error.AddError("GProp " + PropType + " Plus " + val.GetType().Name + " not valid ");
        }

        /// <summary>
        /// A short can be negative, so this overload can lower the value. Narrowing back to byte,
        /// short or ushort wraps: byte 3 plus -5 is int -2, which is stored as 254.
        /// </summary>
        public void Plus(short val) {
            switch (PropType) {
                case EPropType.ptNull: {
                        this.data = val;
                        return;
                    }
                case EPropType.ptByte: {
                        this.data = (byte)((byte)this.data + val);
                        return;
                    }
                case EPropType.ptInt: {
                        this.data = (int)this.data + val;
                        return;
                    }
                case EPropType.ptLong: {
                        this.data = (long)this.data + val;
                        return;
                    }
                case EPropType.ptFloat: {
                        this.data = (float)this.data + val;
                        return;
                    }
                case EPropType.ptDouble: {
                        this.data = (double)this.data + val;
                        return;
                    }
                case EPropType.ptShort: {
                        this.data = (short)((short)this.data + val);
                        return;
                    }
                case EPropType.ptUInt: {
                        // The sum is taken as long so that a negative short is subtracted
                        // correctly. The cast back to uint wraps a negative result: uint 1 plus -2
                        // is -1, which is stored as 4294967295.
                        this.data = (uint)((long)((uint)this.data) + val);
                        return;
                    }
                case EPropType.ptUShort: {
                        this.data = (ushort)((ushort)this.data + val);
                        return;
                    }

            }
            Error.AddError("GProp " + PropType + " Plus " + val.GetType().Name + " not valid ");
        }


        /// <summary>
        /// A null value adopts val as a ushort here. This differs from the ushort constructor,
        /// which stores an int.
        /// </summary>
        public void Plus(ushort val) {
            switch (PropType) {
                case EPropType.ptNull: {
                        this.data = val;
                        return;
                    }
                case EPropType.ptByte: {
                        this.data = (byte)((byte)this.data + val);
                        return;
                    }
                case EPropType.ptInt: {
                        this.data = (int)this.data + val;
                        return;
                    }
                case EPropType.ptLong: {
                        this.data = (long)this.data + val;
                        return;
                    }
                case EPropType.ptFloat: {
                        this.data = (float)this.data + val;
                        return;
                    }
                case EPropType.ptDouble: {
                        this.data = (double)this.data + val;
                        return;
                    }
                case EPropType.ptShort: {
                        this.data = (short)((short)this.data + val);
                        return;
                    }
                case EPropType.ptUInt: {
                        // A uint plus a ushort is computed as uint and wraps past 4294967295.
                        this.data = (uint)this.data + val;
                        return;
                    }
                case EPropType.ptUShort: {
                        this.data = (ushort)((ushort)this.data + val);
                        return;
                    }

            }
            Error.AddError("GProp " + PropType + " Plus " + val.GetType().Name + " not valid ");
        }

        /// <summary>
        /// Same rules as the other integer overloads. Narrowing to byte keeps the low 8 bits, so
        /// byte 200 plus 100 is 300 and is stored as 44. On ptInt an overflowing sum wraps:
        /// 2147483647 plus 1 gives -2147483648.
        /// </summary>
        public void Plus(int val) {
            switch (PropType) {
                case EPropType.ptNull: {
                        this.data = val;
                        return;
                    }
                case EPropType.ptByte: {
                        this.data = (byte)((byte)this.data + val);
                        return;
                    }
                case EPropType.ptInt: {
                        this.data = (int)this.data + val;
                        return;
                    }
                case EPropType.ptLong: {
                        this.data = (long)this.data + val;
                        return;
                    }
                case EPropType.ptFloat: {
                        this.data = (float)this.data + val;
                        return;
                    }
                case EPropType.ptDouble: {
                        this.data = (double)this.data + val;
                        return;
                    }
                case EPropType.ptShort: {
                        this.data = (short)((short)this.data + val);
                        return;
                    }
                case EPropType.ptUInt: {
                        // The long intermediate lets a negative int reduce the uint. Casting back
                        // keeps the low 32 bits, so uint 5 plus -7 is -2 and is stored as
                        // 4294967294.
                        this.data = (uint)((long)((uint)this.data) + val);
                        return;
                    }
                case EPropType.ptUShort: {
                        this.data = (ushort)((ushort)this.data + val);
                        return;
                    }

            }
            Error.AddError("GProp " + PropType + " Plus " + val.GetType().Name + " not valid ");
        }

        /// <summary>
        /// A uint operand is never negative, but mixing it with a signed kind widens the sum before
        /// the narrowing cast.
        /// </summary>
        public void Plus(uint val) {
            switch (PropType) {
                case EPropType.ptNull: {
                        this.data = val;
                        return;
                    }
                case EPropType.ptByte: {
                        this.data = (byte)((byte)this.data + val);
                        return;
                    }
                case EPropType.ptInt: {
                        // In C# an int plus a uint is computed as long, so the outer cast is
                        // needed to store an int. It keeps the low 32 bits: int -1 plus 3000000000
                        // is 2999999999, stored as -1294967297.
                        this.data = (int)((int)this.data + val);
                        return;
                    }
                case EPropType.ptLong: {
                        this.data = (long)this.data + val;
                        return;
                    }
                case EPropType.ptFloat: {
                        this.data = (float)this.data + val;
                        return;
                    }
                case EPropType.ptDouble: {
                        this.data = (double)this.data + val;
                        return;
                    }
                case EPropType.ptShort: {
                        this.data = (short)((short)this.data + val);
                        return;
                    }
                case EPropType.ptUInt: {
                        this.data = (uint)this.data + val;
                        return;
                    }
                case EPropType.ptUShort: {
                        this.data = (ushort)((ushort)this.data + val);
                        return;
                    }

            }
            Error.AddError("GProp " + PropType + " Plus " + val.GetType().Name + " not valid ");
        }

        /// <summary>
        /// Every integer kind is summed as long and then cast back to its own width, keeping only
        /// the low bits. For example, int 0 plus 4294967297 stores 1, and ushort 1 plus 65536
        /// stores 1.
        /// </summary>
        public void Plus(long val) {
            switch (PropType) {
                case EPropType.ptNull: {
                        this.data = val;
                        return;
                    }
                case EPropType.ptByte: {
                        this.data = (byte)((long)((byte)this.data) + val);
                        return;
                    }
                case EPropType.ptInt: {
                        this.data = (int)((int)this.data + val);
                        return;
                    }
                case EPropType.ptLong: {
                        this.data = (long)this.data + val;
                        return;
                    }
                case EPropType.ptFloat: {
                        this.data = (float)this.data + val;
                        return;
                    }
                case EPropType.ptDouble: {
                        this.data = (double)this.data + val;
                        return;
                    }
                case EPropType.ptShort: {
                        this.data = (short)((short)this.data + val);
                        return;
                    }
                case EPropType.ptUInt: {
                        this.data = (uint)((long)((uint)this.data) + val);
                        return;
                    }
                case EPropType.ptUShort: {
                        this.data = (ushort)((long)((ushort)this.data) + val);
                        return;
                    }

            }
            Error.AddError("GProp " + PropType + " Plus " + val.GetType().Name + " not valid ");
        }

        /// <summary>
        /// Integer kinds are summed in float and the cast truncates toward zero. For example, byte
        /// 5 plus 2.7f is 7.7f and is stored as 7, and int -5 plus 0.5f is -4.5f and is stored as
        /// -4.
        /// </summary>
        public void Plus(float val) {
            switch (PropType) {
                case EPropType.ptNull: {
                        this.data = val;
                        return;
                    }
                case EPropType.ptByte: {
                        this.data = (byte)((byte)this.data + val);
                        return;
                    }
                case EPropType.ptInt: {
                        this.data = (int)((int)this.data + val);
                        return;
                    }
                case EPropType.ptLong: {
                        // A long plus a float is computed in float, which holds whole numbers
                        // exactly only up to 16777216. A large long therefore loses low digits:
                        // 16777217 plus 0f is stored as 16777216.
                        this.data = (long)((long)this.data + val);
                        return;
                    }
                case EPropType.ptFloat: {
                        this.data = (float)this.data + val;
                        return;
                    }
                case EPropType.ptDouble: {
                     // A double plus a float is computed in double, so the value stays ptDouble
                     // and keeps double precision.
                     this.data = (double)this.data + val;
                        return;
                    }
                case EPropType.ptShort: {
                        this.data = (short)((short)this.data + val);
                        return;
                    }
                case EPropType.ptUInt: {
                        // The uint is converted to float before adding, and the fractional part of
                        // the sum is dropped when it is cast back.
                        this.data = (uint)((float)((uint)this.data) + val);
                        return;
                    }
                case EPropType.ptUShort: {
                        this.data = (ushort)((ushort)this.data + val);
                        return;
                    }

            }
            Error.AddError("GProp " + PropType + " Plus " + val.GetType().Name + " not valid ");
        }

        /// <summary>
        /// All sums are formed in double and then cast back to the current kind, so integer kinds
        /// truncate toward zero and a float value is rounded to float precision.
        /// </summary>
        public void Plus(double val) {
            switch (PropType) {
                case EPropType.ptNull: {
                        this.data = val;
                        return;
                    }
                case EPropType.ptByte: {
                        this.data = (byte)((byte)this.data + val);
                        return;
                    }
                case EPropType.ptInt: {
                        this.data = (int)((int)this.data + val);
                        return;
                    }
                case EPropType.ptLong: {
                        this.data = (long)((long)this.data + val);
                        return;
                    }
                case EPropType.ptFloat: {
                        // A float plus a double gives a double, so it is cast back to float to
                        // keep ptFloat.
                        this.data = (float)((float)this.data + val);
                        return;
                    }
                case EPropType.ptDouble: {
                           this.data = (double)this.data + val;
                        return;
                    }
                case EPropType.ptShort: {
                        this.data = (short)((short)this.data + val);
                        return;
                    }
                case EPropType.ptUInt: {
                        // A uint plus a double gives a double, and the cast drops the fraction:
                        // uint 10 plus 0.9 is stored as 10.
                        this.data = (uint)((uint)this.data + val);
                        return;
                    }
                case EPropType.ptUShort: {
                        this.data = (ushort)((ushort)this.data + val);
                        return;
                    }

            }
            Error.AddError("GProp " + PropType + " Plus " + val.GetType().Name + " not valid ");
        }

        /// <summary>
        /// Only a value that is already a string accepts text. Null data is not adopted here and
        /// falls through to the error, so text must first be set through the string constructor,
        /// the implicit operator or Data. A null val appends nothing, because string concatenation
        /// treats null as empty.
        /// </summary>
        public void Plus(string val) {
            switch (PropType) {
            
                case EPropType.ptString: {
                        this.data = (string)this.data + val;
                        return;
                    }

            }
            Error.AddError("GProp " + PropType + " Plus " + val.GetType().Name + " not valid ");
        }

        /// <summary>
        /// Dispatch uses the operand's kind, not this value's. The operand is read with the
        /// matching To* converter, which unboxes it directly for these kinds, and the typed
        /// overload then applies this value's own rules. For example, int 5 plus a GProp holding
        /// 2.5 goes to Plus(double) and stores int 7.
        /// </summary>
        public void Plus(GProp val) {
            switch (val.PropType) {
            
                // A null operand sets this value to null, whatever it held before.
                case EPropType.ptNull: {
                        this.data =null;
                        return;
                    }
                case EPropType.ptByte: {
                        Plus(val.ToByte);
                        return;
                    }
                case EPropType.ptInt: {
                        Plus(val.ToInt);
                        return;
                    }
                case EPropType.ptLong: {
                        Plus(val.ToLong);
                        return;
                    }
                case EPropType.ptFloat: {
                        Plus(val.ToFloat);
                        return;
                    }
                case EPropType.ptDouble: {
                        Plus(val.ToDouble);
                        return;
                    }
                case EPropType.ptShort: {
                        Plus(val.ToShort);
                        return;
                    }
                case EPropType.ptUInt: {
                        Plus(val.ToUInt);
                        return;
                    }
                case EPropType.ptUShort: {
                        Plus(val.ToUShort);
                        return;
                    }
                case EPropType.ptString: {
                        // A string operand succeeds only if this value is also a string; otherwise
                        // Plus(string) logs the error.
                        Plus(val.ToString());
                        return;
                    }

            }
            // This is reached for operands such as dates, bools, arrays or unknown kinds. The
            // message names the operand's type as GProp because val is the wrapper itself.
            Error.AddError("GProp " + PropType + " Plus " + val.GetType().Name + " not valid ");
        }

//minus
public void Minus(DateTime val) {
            // Only a date can be reduced by a date. The difference becomes a DateTime counted from
            // DateTime.MinValue, so it holds a duration: a value two hours after val is stored as
            // MinValue plus two hours. A negative difference breaks out to the error, and data
            // keeps its old date.
            switch (PropType) {            
                case EPropType.ptDate: {
                        long ticks = ((DateTime)this.data - val).Ticks;
                        if (ticks >= 0) {
                            this.data = new DateTime(ticks);
                            return;
                        }
                        break;
                    }
                }
            Error.AddError("GProp " + PropType + " Minus " + val.GetType().Name + " not valid ");
        }

        public void Minus(byte val) {
            // Unlike Plus, Minus has no ptNull case, so subtracting from an empty value logs an
            // error and leaves it null. Results are cast back to the current kind and wrap in
            // unchecked arithmetic: byte 3 minus 5 is int -2 and is stored as 254.
            switch (PropType) {
          
                case EPropType.ptByte: {
                        this.data = (byte)((byte)this.data - val);
                        return;
                    }
                case EPropType.ptInt: {
                        this.data = (int)this.data - val;
                        return;
                    }
                case EPropType.ptUInt: {
                        // A uint minus a byte is computed as uint, so going below zero wraps: uint
                        // 1 minus 2 is stored as 4294967295.
                        this.data = (uint)this.data - val;
                        return;
                    }
                case EPropType.ptLong: {
                        this.data = (long)this.data - val;
                        return;
                    }
                case EPropType.ptFloat: {
                        this.data = (float)this.data - val;
                        return;
                    }
                case EPropType.ptDouble: {
                        this.data = (double)this.data - val;
                        return;
                    }
                case EPropType.ptShort: {
                        this.data = (short)((short)this.data - val);
                        return;
                    }
                case EPropType.ptUShort: {
                        this.data = (ushort)((ushort)this.data - val);
                        return;
                    }

            }
            Error.AddError("GProp " + PropType + " Minus " + val.GetType().Name + " not valid ");
        }

        public void Minus(int val) {
            // Same shape as Minus(byte). Narrowing to byte, short or ushort keeps only the low
            // bits of the int difference.
            switch (PropType) {
           
                case EPropType.ptByte: {
                        this.data = (byte)((byte)this.data - val);
                        return;
                    }
                case EPropType.ptInt: {
                        this.data = (int)this.data - val;
                        return;
                    }
                case EPropType.ptUInt: {
                        // The difference is taken as long so that a negative int adds to the uint.
                        // Casting back keeps the low 32 bits: uint 5 minus 7 is -2, stored as
                        // 4294967294.
                        this.data = (uint)((long)((uint)this.data) - val);
                        return;
                    }
                case EPropType.ptLong: {
                        this.data = (long)this.data - val;
                        return;
                    }
                case EPropType.ptFloat: {
                        this.data = (float)this.data - val;
                        return;
                    }
                case EPropType.ptDouble: {
                        this.data = (double)this.data - val;
                        return;
                    }
                case EPropType.ptShort: {
                        this.data = (short)((short)this.data - val);
                        return;
                    }
                case EPropType.ptUShort: {
                        this.data = (ushort)((ushort)this.data - val);
                        return;
                    }

            }
            Error.AddError("GProp " + PropType + " Minus " + val.GetType().Name + " not valid ");
        }

        public void Minus(uint val) {
            // A uint operand widens signed kinds before they are narrowed back.
            switch (PropType) {
           
                case EPropType.ptByte: {
                        this.data = (byte)((byte)this.data - val);
                        return;
                    }
                case EPropType.ptInt: {
                        // An int minus a uint is computed as long and narrowed, so int 0 minus 1
                        // stores -1, and int 0 minus 3000000000 is -3000000000, stored as
                        // 1294967296.
                        this.data = (int)((int)this.data - val);
                        return;
                    }
                case EPropType.ptUInt: {
                        this.data = (uint)this.data - val;
                        return;
                    }
                case EPropType.ptLong: {
                        this.data = (long)this.data - val;
                        return;
                    }
                case EPropType.ptFloat: {
                        this.data = (float)this.data - val;
                        return;
                    }
                case EPropType.ptDouble: {
                        this.data = (double)this.data - val;
                        return;
                    }
                case EPropType.ptShort: {
                        this.data = (short)((short)this.data - val);
                        return;
                    }
                case EPropType.ptUShort: {
                        this.data = (ushort)((ushort)this.data - val);
                        return;
                    }

            }
            Error.AddError("GProp " + PropType + " Minus " + val.GetType().Name + " not valid ");
        }

        public void Minus(short val) {
            switch (PropType) {
          
                case EPropType.ptByte: {
                        this.data = (byte)((byte)this.data - val);
                        return;
                    }
                case EPropType.ptInt: {
                        this.data = (int)this.data - val;
                        return;
                    }
                case EPropType.ptUInt: {
                        // As in Minus(int), the long intermediate handles a negative short.
                        // Casting back to uint wraps any result below zero.
                        this.data = (uint)((long)((uint)this.data) - val);
                        return;
                    }
                case EPropType.ptLong: {
                        this.data = (long)this.data - val;
                        return;
                    }
                case EPropType.ptFloat: {
                        this.data = (float)this.data - val;
                        return;
                    }
                case EPropType.ptDouble: {
                        this.data = (double)this.data - val;
                        return;
                    }
                case EPropType.ptShort: {
                        this.data = (short)((short)this.data - val);
                        return;
                    }
                case EPropType.ptUShort: {
                        this.data = (ushort)((ushort)this.data - val);
                        return;
                    }

            }
            Error.AddError("GProp " + PropType + " Minus " + val.GetType().Name + " not valid ");
        }

        public void Minus(ushort val) {
            switch (PropType) {
            
                case EPropType.ptByte: {
                        this.data = (byte)((byte)this.data - val);
                        return;
                    }
                case EPropType.ptInt: {
                        this.data = (int)this.data - val;
                        return;
                    }
                case EPropType.ptUInt: {
                        // A uint minus a ushort stays uint and wraps below zero.
                        this.data = (uint)this.data - val;
                        return;
                    }
                case EPropType.ptLong: {
                        this.data = (long)this.data - val;
                        return;
                    }
                case EPropType.ptFloat: {
                        this.data = (float)this.data - val;
                        return;
                    }
                case EPropType.ptDouble: {
                        this.data = (double)this.data - val;
                        return;
                    }
                case EPropType.ptShort: {
                        this.data = (short)((short)this.data - val);
                        return;
                    }
                case EPropType.ptUShort: {
                        this.data = (ushort)((ushort)this.data - val);
                        return;
                    }

            }
            Error.AddError("GProp " + PropType + " Minus " + val.GetType().Name + " not valid ");
        }

        /// <summary>
        /// Every integer kind is subtracted as long and cast back, keeping the low bits of the
        /// difference.
        /// </summary>
        public void Minus(long val) {
            switch (PropType) {
          
                case EPropType.ptByte: {
                        this.data = (byte)((long)((byte)this.data) - val);
                        return;
                    }
                case EPropType.ptInt: {
                        // An int minus a long gives a long difference, which is cast back to keep
                        // ptInt. For example, int 0 minus 4294967297 is -4294967297, stored as -1.
                        this.data = (int)((int)this.data - val);
                        return;
                    }
                case EPropType.ptUInt: {
                        this.data = (uint)((long)((uint)this.data) - val);
                        return;
                    }
                case EPropType.ptLong: {
                        this.data = (long)this.data - val;
                        return;
                    }
                case EPropType.ptFloat: {
                        this.data = (float)this.data - val;
                        return;
                    }
                case EPropType.ptDouble: {
                        this.data = (double)this.data - val;
                        return;
                    }
                case EPropType.ptShort: {
                        this.data = (short)((short)this.data - val);
                        return;
                    }
                case EPropType.ptUShort: {
                        this.data = (ushort)((long)((ushort)this.data) - val);
                        return;
                    }

            }
            Error.AddError("GProp " + PropType + " Minus " + val.GetType().Name + " not valid ");
        }

        /// <summary>
        /// Integer kinds are subtracted in float and truncated toward zero, so int 10 minus 2.5f is
        /// 7.5f and is stored as 7.
        /// </summary>
        public void Minus(float val) {
            switch (PropType) {
            
                case EPropType.ptByte: {
                        this.data = (byte)((byte)this.data - val);
                        return;
                    }
                case EPropType.ptInt: {
                        this.data = (int)((int)this.data - val);
                        return;
                    }
                case EPropType.ptUInt: {
                        // The uint is converted to float before subtracting, and the fraction is
                        // dropped when the result is cast back.
                        this.data = (uint)((float)(uint)this.data - val);
                        return;
                    }
                case EPropType.ptLong: {
                        // As in Plus(float), the long difference is formed in float, so longs
                        // above 16777216 can lose low digits.
                        this.data = (long)((long)this.data - val);
                        return;
                    }
                case EPropType.ptFloat: {
                        this.data = (float)this.data - val;
                        return;
                    }
                case EPropType.ptDouble: {
                     this.data = (double)this.data - val;
                        return;
                    }
                case EPropType.ptShort: {
                        this.data = (short)((short)this.data - val);
                        return;
                    }
                case EPropType.ptUShort: {
                        this.data = (ushort)((ushort)this.data - val);
                        return;
                    }

            }
            Error.AddError("GProp " + PropType + " Minus " + val.GetType().Name + " not valid ");
        }

        public void Minus(double val) {
            // All differences are formed in double and cast back to the current kind, with integer
            // kinds truncated toward zero.
            switch (PropType) {
            
                case EPropType.ptByte: {
                        this.data = (byte)((byte)this.data - val);
                        return;
                    }
                case EPropType.ptInt: {
                        this.data = (int)((int)this.data - val);
                        return;
                    }
                case EPropType.ptUInt: {
                        this.data = (uint)((uint)this.data - val);
                        return;
                    }
                case EPropType.ptLong: {
                        this.data = (long)((long)this.data - val);
                        return;
                    }
                case EPropType.ptFloat: {
                        // A float minus a double gives a double, which is cast back to float to
                        // keep ptFloat.
                        this.data = (float)((float)this.data - val);
                        return;
                    }
                case EPropType.ptDouble: {
                     this.data = (double)this.data - val;
                        return;
                    }
                case EPropType.ptShort: {
                        this.data = (short)((short)this.data - val);
                        return;
                    }
                case EPropType.ptUShort: {
                        this.data = (ushort)((ushort)this.data - val);
                        return;
                    }

            }
            Error.AddError("GProp " + PropType + " Minus " + val.GetType().Name + " not valid ");
        }

        public void Minus(GProp val) {
            // This mirrors Plus(GProp) for numeric operands only. A null, string, bool or date
            // operand has no case and is logged, and data is left unchanged. A date wrapper
            // therefore has to be subtracted by passing its DateTime to Minus(DateTime), for
            // example through the implicit DateTime conversion.
            switch (val.PropType) {

                case EPropType.ptByte: {
                        Minus(val.ToByte);
                        return;
                    }
                case EPropType.ptInt: {
                        Minus(val.ToInt);
                        return;
                    }
                case EPropType.ptUInt: {
                        Minus(val.ToUInt);
                        return;
                    }
                case EPropType.ptLong: {
                        Minus(val.ToLong);
                        return;
                    }
                case EPropType.ptFloat: {
                        Minus(val.ToFloat);
                        return;
                    }
                case EPropType.ptDouble: {
                        Minus(val.ToDouble);
                        return;
                    }
                case EPropType.ptShort: {
                        Minus(val.ToShort);
                        return;
                    }
                case EPropType.ptUShort: {
                        Minus(val.ToUShort);
                        return;
                    }

            }
            Error.AddError("GProp " + PropType + " Minus " + val.GetType().Name + " not valid ");
        }

//conversion
public static implicit operator bool(GProp value) {
            // The conversions out of GProp all read through the private To* converters and take on
            // their fallbacks. A value of another kind is converted or parsed, and one that cannot
            // be used gives false, 0, null or a default DateTime. The GProp argument itself must
            // not be null.
            return value.ToBool;
        }

        public static implicit operator GProp(bool value) {
            // A new wrapper is built on every conversion in. Together with the bool conversion
            // out, this lets a GProp be used directly in a condition or assigned from a literal.
            return new GProp(value);
        }

        public static implicit operator long(GProp value) {
            // ToLong returns 0 for null, bool or unparsable data and does not log, unlike most of
            // the other converters.
            return value.ToLong;
        }

        public static implicit operator GProp(long value) {
            return new GProp(value);
        }

        public static implicit operator int(GProp value) {
            // ToInt parses strings with int.TryParse, so a GProp holding "42" converts to 42, and
            // one holding "4.5" converts to 0.
            return value.ToInt;
        }

        public static implicit operator GProp(int value) {
            return new GProp(value);
        }

        public static implicit operator byte(GProp value) {
            // Numbers outside the byte range keep their low 8 bits, so int 300 converts to 44.
            return value.ToByte;
        }

        public static implicit operator GProp(byte value) {
            return new GProp(value);
        }

        public static implicit operator float(GProp value) {
            // Double values are rounded to float precision, and strings are parsed with
            // float.TryParse.
            return value.ToFloat;
        }

        public static implicit operator GProp(float value) {
            return new GProp(value);
        }

        public static implicit operator double(GProp value) {
            return value.ToDouble;
        }

        public static implicit operator GProp(double value) {
            return new GProp(value);
        }

        public static implicit operator short(GProp value) {
            // Numbers outside the short range keep their low 16 bits.
            return value.ToShort;
        }

        public static implicit operator GProp(short value) {
            return new GProp(value);
        }

        public static implicit operator string(GProp value) {
            // This uses the overridden ToString, so a bool becomes "1" or "0" and null data
            // becomes an empty string.
            return value.ToString();
        }

        public static implicit operator GProp(string value) {
            // A null string produces a wrapper whose PropType is ptNull.
            return new GProp(value);
        }

        public static implicit operator byte[](GProp value) {
            // The stored array itself is returned when data is a byte[]. Other kinds are encoded
            // into a new array, and null data gives null.
            return value.ToArray;
        }

        public static implicit operator GProp(byte[] value) {
            return new GProp(value);
        }

        public static implicit operator DateTime(GProp value) {
            // Data that is not a DateTime logs an error and gives default(DateTime).
            return value.ToDateTime;
        }

        public static implicit operator GProp(DateTime value) {
            return new GProp(value);
        }

        public override string ToString() {
            // A bool is written as "1" or "0". ToBool reads "1" back as true and "0" as false, so
            // a bool survives a round trip through text. Other values use their own ToString,
            // which for numbers and dates follows the current culture, as do the TryParse calls in
            // the converters.
            try {
                if (data != null) {
					
					if( data is bool){
						return ((bool)data)?"1":"0";
					}
                    return data.ToString();
                }
                return "";
            }catch(Exception ex) {
                // An exception thrown by a wrapped object's ToString is logged here and replaced
                // by an empty string.
                Error.AddError("GProp " + PropType + " " + LogicEngine.Utils.GetCurrentMethodName() + "  not valid " + ex.Message + " " + ex.GetLineNum());
                return "";
            }
        }

        byte[] ToArray {
            get {
                // Numbers are encoded through BitConverter in the machine's byte order, and
                // strings are encoded as UTF-8. Null data returns null without logging, while
                // bools, dates and unknown kinds log and return null.
                try {
					if(data != null) {
						if( data is byte[]) {
							return (byte[]) data;
						}                        
						switch(PropType) {
							case EPropType.ptDouble:
								return System.BitConverter.GetBytes((double)this.data);
							case EPropType.ptFloat:
								return System.BitConverter.GetBytes((float)this.data);
							case EPropType.ptInt:
								return System.BitConverter.GetBytes((int)this.data);
							case EPropType.ptUInt:
								return System.BitConverter.GetBytes((uint)this.data);
							case EPropType.ptShort:
								return System.BitConverter.GetBytes((short)this.data);
							case EPropType.ptUShort:
								return System.BitConverter.GetBytes((ushort)this.data);
							case EPropType.ptByte:
								// A byte is widened to short first, so it yields two bytes: 5
								// gives {5, 0} on a little-endian machine.
								return System.BitConverter.GetBytes((short)(byte)this.data);
							case EPropType.ptLong:
								return System.BitConverter.GetBytes((long)this.data);
							case EPropType.ptString:
								return System.Text.Encoding.UTF8.GetBytes((string)data);
                        
						}
						Error.AddError("GProp " + PropType + " ToArray "  + " not valid ");
					}
					return null;
                }catch(Exception ex) {
                    Error.AddError("GProp " + PropType + " " + LogicEngine.Utils.GetCurrentMethodName() + "  not valid " + ex.Message + " " + ex.GetLineNum());
                    return null;
                }
            }
        }

        DateTime ToDateTime {
            get {
                // Only a boxed DateTime succeeds; nothing is parsed from strings or numbers.
                try {
                    return (DateTime)this.data;
                }catch(Exception ex) {
                    Error.AddError("GProp " + PropType + " " + LogicEngine.Utils.GetCurrentMethodName() + "  not valid " + ex.Message + " " + ex.GetLineNum());
                    return new DateTime();
                }
            }
        }

        bool ToBool {
            get {
                // The direct unbox succeeds only for a stored bool. Any other kind throws, and so
                // does null data, and the catch then converts the value according to its kind.
                try {
                    return (bool)this.data;
                }catch(Exception ex) {
                    switch(PropType) {
						case EPropType.ptDouble:
							// Signed numbers count as true only when positive, so -1 is false. The
							// uint case uses != 0, which is the same test for an unsigned value.
							return ((double)this.data 	> 0);
						case EPropType.ptFloat:
							return ((float)this.data 	> 0);
						case EPropType.ptInt:
							return ((int)this.data 		> 0);
						case EPropType.ptUInt:
							return ((uint)this.data 		!= 0);
						case EPropType.ptShort:
							return ((short)this.data 		> 0);
						case EPropType.ptUShort:
							return ((ushort)this.data 	> 0);
						case EPropType.ptByte:
							return ((byte)this.data 		> 0);
						case EPropType.ptLong:
							return ((long)this.data 		> 0);
						case EPropType.ptString:
							// Only the exact texts "1", "True" and "true" are true; texts such as
							// "TRUE", "yes" or " 1" are false.
							return ((string)this.data 	== "1" || (string)this.data == "True" || (string)this.data == "true");
						default:
							// Null, dates, arrays and unknown kinds end up here, log an error and
							// give false.
							Error.AddError("GProp " + PropType + " " + LogicEngine.Utils.GetCurrentMethodName() + "  not valid " + ex.Message + " " + ex.GetLineNum());
							return false;
                    }
                }
            }
        }

        short ToShort {
            get {
                // Exact unboxing succeeds only for a stored short. A boxed int cannot be unboxed
                // as short, so every other kind goes through the catch and is converted by its
                // real type.
                try {
                    return (short)this.data;
                } catch (Exception ex) {
                    switch (PropType) {
                        case EPropType.ptDouble: {
                                // Casts from double or float truncate toward zero. Integers
                                // outside the short range keep their low 16 bits, so int 40000
                                // gives -25536.
                                return (short)(double)this.data;
                            }
                        case EPropType.ptFloat: {
                                return (short)(float)this.data;
                            }
                        case EPropType.ptInt: {
                                return (short)(int)this.data;
                            }
                        case EPropType.ptUInt: {
                                return (short)(uint)this.data;
                            }
                        case EPropType.ptShort: {
                                return (short)this.data;
                            }
                        case EPropType.ptUShort: {
                                return (short)(ushort)this.data;
                            }
                        case EPropType.ptByte: {
                                return (byte)this.data;
                            }
                        case EPropType.ptLong: {
                                return (short)(long)this.data;
                            }
                        case EPropType.ptString: {
                                short d;
                                // A string that does not parse, or is outside the short range,
                                // leaves d at 0.
                                short.TryParse((string)this.data, out d);
                                return d;
                            }
                   
                    }
                    // Null, bool, date and other unhandled kinds fall out of the switch, log an
                    // error and give 0.
                    Error.AddError("GProp " + PropType + " " + LogicEngine.Utils.GetCurrentMethodName() + "  not valid " + ex.Message + " " + ex.GetLineNum());
                    return 0;
                }
            }
        }

        ushort ToUShort {
            get {
                try {
                    // Only a stored ushort unboxes directly. Other kinds are converted in the
                    // catch according to PropType.
                    return (ushort)this.data;
                }catch(Exception ex) {
                    switch(PropType) {
						case EPropType.ptDouble:
                            return (ushort)(double)this.data;
						case EPropType.ptFloat:						
                            return (ushort)(float)this.data;
						case EPropType.ptInt:
							// A negative int wraps into the ushort range, so -1 gives 65535.
							return (ushort)(int)this.data;
						case EPropType.ptUInt:
                            return (ushort)(uint)this.data;
						case EPropType.ptShort:
                            return (ushort)this.data;
						case EPropType.ptUShort:  
                            return (ushort)this.data;
						case EPropType.ptByte:							
							return (byte)this.data;
						case EPropType.ptLong:
                            return (ushort)(long)this.data;
						case EPropType.ptString:
                            ushort su;
							// An unparsable or negative string leaves su at 0.
							ushort.TryParse( (string)this.data, out su);
							return su;							
						default:
							Error.AddError("GProp " + PropType + " " + LogicEngine.Utils.GetCurrentMethodName() + "  not valid " + ex.Message + " " + ex.GetLineNum());
							return 0;
                    }
                }
            }
        }
        double ToDouble {
            get {
                // Only a stored double unboxes directly. Integer and float kinds are widened in
                // the catch, and strings are parsed with the current culture.
                try {
                    return (double)this.data;
                }catch(Exception ex) {
                    switch(PropType) {
						case EPropType.ptDouble:
							return (double)this.data;
						case EPropType.ptFloat:
							return (float)this.data;
						case EPropType.ptInt:
							return (int)this.data;
						case EPropType.ptUInt:
							return (uint)this.data;
						case EPropType.ptShort:
							return (short)this.data;
						case EPropType.ptUShort:
							return (ushort)this.data;
						case EPropType.ptByte:							
							return (byte)this.data;
						case EPropType.ptLong:
							return (long)this.data;
						case EPropType.ptString:
							double d;
							// A failed parse leaves d at 0, so "abc" converts to 0 without
							// logging.
							Double.TryParse( (string)this.data, out d);
							return d;							
						default:
							Error.AddError("GProp " + PropType + " " + LogicEngine.Utils.GetCurrentMethodName() + "  not valid " + ex.Message + " " + ex.GetLineNum());
							return 0;
                    }
                }
            }
        }

        float ToFloat {
            get {
                // Only a stored float unboxes directly. A double is rounded to float precision,
                // and large longs and ints can lose low digits.
                try {
                    return (float)this.data;
                }catch(Exception ex) {
                    switch(PropType) {
						case EPropType.ptDouble:
							return (float)(double)this.data;
						case EPropType.ptFloat:
							return (float)this.data;
						case EPropType.ptInt:
							return (int)this.data;
						case EPropType.ptUInt:
							return (uint)this.data;
						case EPropType.ptShort:
							return (short)this.data;
						case EPropType.ptUShort:
							return (ushort)this.data;
						case EPropType.ptByte:							
							return (byte)this.data;
						case EPropType.ptLong:
							return (long)this.data;
						case EPropType.ptString:
							float fd;
							float.TryParse( (string)this.data, out fd);
							return fd;							
						default:
							Error.AddError("GProp " + PropType + " ToFloat "  + " not valid " + ex.Message + " " + ex.GetLineNum());
							return 0;
                    }
                }
            }
        }

        long ToLong {
            get {
				// Unlike the try-based converters, ToLong checks for null and the kind first and
				// never logs. Bools, dates and unknown kinds give 0.
				if(data == null) return 0;
				if(PropType == EPropType.ptLong)
					return (long)this.data;
				switch(PropType) {
					case EPropType.ptDouble:
						// A double or float is truncated toward zero, so -2.9 gives -2.
						return (long)(double)this.data;
					case EPropType.ptFloat:
						return (long)(float)this.data;
					case EPropType.ptInt:
						return (int)this.data;
					case EPropType.ptUInt:
						return (uint)this.data;
					case EPropType.ptShort:
						return (short)this.data;
					case EPropType.ptUShort:
						return (ushort)this.data;
					case EPropType.ptByte:							
						return (byte)this.data;
					case EPropType.ptLong:
						return (long)this.data;
					case EPropType.ptString:
						long l;
						// An unparsable string leaves l at 0.
						long.TryParse( (string)this.data, out l);
						return l;							
					default:
						return 0;
                 }
            }
        }

        int  ToInt {
            get {
				// Like ToLong, this checks for null and the kind up front and returns 0 silently
				// for kinds it cannot convert.
				if(data == null) return 0;
				if(PropType == EPropType.ptInt)
					return (int)this.data;
				switch(PropType) {
					case EPropType.ptDouble:
						return (int)(double)this.data;
					case EPropType.ptFloat:
						return (int)(float)this.data;
					case EPropType.ptInt:
						return (int)this.data;
					case EPropType.ptUInt:
						// A uint above the int range wraps, so 3000000000 gives -1294967296.
						return (int)(uint)this.data;
					case EPropType.ptShort:
						return (short)this.data;
					case EPropType.ptUShort:
						return (ushort)this.data;
					case EPropType.ptByte:							
						return (byte)this.data;
					case EPropType.ptLong:
						// Only the low 32 bits of a long are kept, so 4294967297 gives 1.
						return (int)(long)this.data;
					case EPropType.ptString:
						int i;
						int.TryParse( (string)this.data, out i);
						return i;							
					default:
						return 0;
				}
            }
        }

		uint ToUInt {
            get {
                // Only a stored uint unboxes directly. Signed kinds are converted in the catch,
                // and negative values wrap.
                try {
                    return (uint)this.data;
                }catch(Exception ex) {
                    switch(PropType) {
						case EPropType.ptDouble:
							return (uint)(double)this.data;
						case EPropType.ptFloat:
							return (uint)(float)this.data;
						case EPropType.ptInt:
							// A negative int wraps, so -1 gives 4294967295.
							return (uint)(int)this.data;
						case EPropType.ptUInt:
							return (uint)this.data;
						case EPropType.ptShort:
							// The short is sign-extended before the conversion, so -1 also gives
							// 4294967295.
							return (uint)(short)this.data;
						case EPropType.ptUShort:
							return (ushort)this.data;
						case EPropType.ptByte:							
							return (byte)this.data;
						case EPropType.ptLong:
							return (uint)(long)this.data;
						case EPropType.ptString:
							uint d;
							uint.TryParse( (string)this.data, out d);
							return d;							
						default:
							Error.AddError("GProp " + PropType + " " + LogicEngine.Utils.GetCurrentMethodName() + "  not valid " + ex.Message + " " + ex.GetLineNum());
							return 0;
                    }
                }
            }
        }

        byte ToByte {
            get {
                // Only a stored byte unboxes directly. Wider kinds keep their low 8 bits in the
                // catch.
                try {
                    return (byte)this.data;
                } catch (Exception ex) {
                    switch (PropType) {
                        case EPropType.ptDouble: {
                                return (byte)(double)this.data;
                            }
                        case EPropType.ptFloat: {
                                return (byte)(float)this.data;
                            }
                        case EPropType.ptInt: {
                                // An int outside the byte range keeps its low 8 bits, so 300 gives
                                // 44.
                                return (byte)(int)this.data;
                            }
                        case EPropType.ptUInt: {
                                return (byte)(uint)this.data;
                            }
                        case EPropType.ptShort: {
                                return (byte)(short)this.data;
                            }
                        case EPropType.ptUShort: {
                                return (byte)(ushort)this.data;
                            }
                        case EPropType.ptByte: {
                                return (byte)this.data;
                            }
                        case EPropType.ptLong: {
                                return (byte)(long)this.data;
                            }
                        case EPropType.ptString: {
                                byte d;
                                // A string outside 0..255 does not parse, so "256" gives 0.
                                byte.TryParse((string)this.data, out d);
                                return d;
                            }
                        default:
                            Error.AddError("GProp " + PropType + " " + LogicEngine.Utils.GetCurrentMethodName() + "  not valid " + ex.Message + " " + ex.GetLineNum());
                            return 0;
                    }
                }
            }
        }

        public override int GetHashCode() {
            // The hash follows the wrapped value, so separate wrappers of equal values share a
            // hash, even though Equals between two wrappers compares identity.
            return data.GetHashCode();
        }

        public override bool Equals(object obj) {
            // Against another GProp this uses ==, and GProp declares no == operator, so two
            // wrappers are equal only when they are the same instance. Against any other object it
            // compares the wrapped value: a GProp holding int 5 equals a boxed int 5 but not a
            // boxed long 5.
            if (obj is GProp) {
                return this == ((GProp)obj);
            }
            return this.data.Equals(obj);
        }
    }
}
