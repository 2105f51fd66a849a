/*
 * Builds a line-per-entry text record of nested objects and their fields in a StringBuilder, for
 * sending over the network or saving to a file. WriteObject and WriteEndObject must be called in
 * pairs around an object's fields, and they share the indent string, which grows by two spaces for
 * each open object. Each WriteField overload appends a line only when the value differs from its
 * type's default, so a reader that defaults missing fields gets the same value back. ToString puts
 * the text of the writer held in Objects ahead of this one's, and Dispose tears that chain down.
 */
using System.Collections.Generic;
using System.Text;
using System;


namespace LogicEngine
{
    /// <summary>
    /// Пишет дополнительные данные в строки для пересылки по тцп или записи в файл
    /// </summary>
    public class GStringWriter : IDisposable
    {
        /// <summary>
        /// Each line is the indent, a one-letter tag, this separator and the name; field lines add
        /// valueSeparator and the value, e.g. "  P.Hp=5" inside one open object.
        /// </summary>
        private string nameSeparator = ".";
        private string objectTag = "O";
        private string fieldTag = "P";
        private string endTag = "E";
        private string valueSeparator = "=";

        private StringBuilder buffer = new StringBuilder();

        public HashSet<int> ObjSet = new HashSet<int>();

        /// <summary>
        /// Optional writer whose text ToString emits before this buffer; it is disposed along with
        /// this one.
        /// </summary>
        public GStringWriter Objects;



        public void WriteObject(string name)
        {
            buffer.AppendLine(indent + objectTag + nameSeparator + name);
            indent += "  ";
        }

        public void WriteEndObject(string name)
        {
            // Removes the two spaces WriteObject added; an end call with no open object leaves an
            // indent shorter than two characters, and Substring then throws.
            indent = indent.Substring(0, indent.Length - 2);
            buffer.AppendLine(indent + endTag + nameSeparator + name);
        }

        public void WriteField(string name, byte value)
        {
            if (value != 0)
                buffer.AppendLine(indent + fieldTag + nameSeparator + name + valueSeparator + value);
        }

        public void WriteField(string name, short value)
        {
            if (value != 0)
                buffer.AppendLine(indent + fieldTag + nameSeparator + name + valueSeparator + value);
        }

        public void WriteField(string name, int value)
        {
            if (value != 0)
                buffer.AppendLine(indent + fieldTag + nameSeparator + name + valueSeparator + value);
        }

        public void WriteField(string name, long value)
        {
            if (value != 0)
                buffer.AppendLine(indent + fieldTag + nameSeparator + name + valueSeparator + value);
        }

        public void WriteField(string name, sbyte value)
        {
            if (value != 0)
                buffer.AppendLine(indent + fieldTag + nameSeparator + name + valueSeparator + value);
        }

        public void WriteField(string name, ushort value)
        {
            if (value != 0)
                buffer.AppendLine(indent + fieldTag + nameSeparator + name + valueSeparator + value);
        }

        public void WriteField(string name, uint value)
        {
            if (value != 0)
                buffer.AppendLine(indent + fieldTag + nameSeparator + name + valueSeparator + value);
        }

        public void WriteField(string name, ulong value)
        {
            if (value != 0)
                buffer.AppendLine(indent + fieldTag + nameSeparator + name + valueSeparator + value);
        }

        public void WriteField(string name, float value)
        {
            // Testing both directions skips 0, -0 and NaN, because every comparison with NaN is
            // false; the number is written with the current culture's decimal separator.
            if (value > 0 || value < 0)
                buffer.AppendLine(indent + fieldTag + nameSeparator + name + valueSeparator + value);
        }

        public void WriteField(string name, double value)
        {
            if (value > 0 || value < 0)
                buffer.AppendLine(indent + fieldTag + nameSeparator + name + valueSeparator + value);
        }

        /// <summary>
        /// False is left out unless usefalse is set; the value is written as True or False.
        /// </summary>
        public void WriteField(string name, bool value, bool usefalse = false)
        {
            if (value || usefalse)
                buffer.AppendLine(indent + fieldTag + nameSeparator + name + valueSeparator + value);
        }

        public void WriteField(string name, DateTime value)
        {
            // DateTime.MinValue counts as unset and is skipped.
            if (value != DateTime.MinValue)
                buffer.AppendLine(indent + fieldTag + nameSeparator + name + valueSeparator + value.ToString("dd.MM.yyyy HH:mm:ss"));
        }

        public void WriteField(string name, string value)
        {
            if (!string.IsNullOrEmpty(value))
                buffer.AppendLine(indent + fieldTag + nameSeparator + name + valueSeparator + Utils.String1310Encode(value));
        }

        /// <summary>
        /// Null and empty arrays are both skipped; other arrays are stored as Base64, which
        /// contains no line breaks.
        /// </summary>
        public void WriteField(string name, byte[] value)
        {
            if (value != null && value.Length > 0)
                buffer.AppendLine(indent + fieldTag + nameSeparator + name + valueSeparator + Convert.ToBase64String(value));
        }

        public override string ToString()
        {
            if (Objects != null)
                return Objects.ToString() + buffer.ToString();

            return buffer.ToString();
        }

        public string[] GetLines()
        {
            // Covers only this writer's buffer, not Objects; splitting on CR and LF with empty
            // entries removed gives one entry per written line, with its leading indent kept.
            return buffer.ToString().Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }


        private string indent = "";



        public void Dispose()
        {
            // After Dispose the buffer is null, so any further write or ToString throws.
            buffer = null;
            ObjSet.Clear();
            ObjSet = null;
            if (Objects != null)
            {
                Objects.Dispose();
                Objects = null;
            }
        }
    }
}
