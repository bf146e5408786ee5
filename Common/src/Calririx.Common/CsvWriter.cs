/*
 * Writes a semicolon-separated text file in which every field is wrapped in double quotes.
 * WriteHeader must be called once, before anything else; its column count then fixes how many
 * values each later Write call must pass, and Dispose closes the underlying stream.
 */
using System;
using System.IO;
using System.Linq;

namespace Calririx.Common
{
    public class CsvWriter : IDisposable
    {
        private StreamWriter writer;
        /// <summary>
        /// −1 means no header has been written yet; afterwards it holds the header's column count.
        /// </summary>
        private int columnsCount = -1;

        public CsvWriter(string destinationPath)
        {
            writer = new StreamWriter(destinationPath);
        }

        public void WriteHeader(params string[] headers)
        {
            if (columnsCount != -1)
            {
                throw new InvalidOperationException("Funkce WriteHeader může být volána pouze jednou na začátku používání objektu.");
            }

            if (headers == null || headers.Length == 0)
            {
                throw new ArgumentException("Argument headers nemůže být null nebo prázdný");
            }

            columnsCount = headers.Length;
            WriteValues(headers);
        }

        private void WriteValues(string[] headers)
        {
            for (var i = 0; i < headers.Length; i++)
            {
                string s = headers[i];
                // Embedded quotes are doubled, so a"b is written as "a""b"; a null value becomes
                // an empty quoted field because String.Format prints null as nothing.
                writer.Write(String.Format("\"{0}\"", s?.Replace("\"", "\"\"")));

                if (headers.Length != i + 1)
                {
                    writer.Write(";");
                }
            }

            writer.WriteLine(String.Empty);
        }

        public void Write(params object[] values)
        {
            if (columnsCount == -1)
            {
                throw new InvalidOperationException("Před voláním WriteLine musí být zavolána funkce WriteHeaders");
            }

            if (values.Length != columnsCount)
            {
                throw new ArgumentException("Funkci WriteLIne musí být předán stejný počet hodnot, jaký byl předán funkci WriteHeaders");
            }

            // Each value is turned into text with ToString; nulls stay null here and end up as
            // empty fields.
            WriteValues(values.Select((object v) => v?.ToString()).ToArray());
        }

        public void Dispose()
        {
            writer.Dispose();
        }
    }
}
