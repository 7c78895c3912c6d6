// Stand-in for NIST's ContamBase library (written from its callers): token reader for text settings files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace ContamBase
{
	/// <summary>
	/// Reads whitespace-separated tokens from a text stream; '!' starts a comment that runs to the end of
	/// the line, and line breaks carry no meaning. Numbers use the invariant culture.
	/// </summary>
	public class clsWaltonReader
	{
		public enum ReadTypes
		{
			/// <summary>The next token wherever it is (no limit on the tokens of a line).</summary>
			LineNoMax
		}

		private readonly TextReader reader;
		private readonly bool echo;
		private readonly Queue<string> tokens = new Queue<string>();
		private int lineNumber;

		/// <param name="reader">The text to read.</param>
		/// <param name="echo">True writes every line read to System.Diagnostics.Debug.</param>
		public clsWaltonReader(StreamReader reader, bool echo)
		{
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}

			this.reader = reader;
			this.echo = echo;
		}

		/// <summary>Number of the last line read (1-based).</summary>
		public int LineNumber
		{
			get { return this.lineNumber; }
		}

		#region Reads
		public string ReadString(ReadTypes type)
		{
			return this.Next("a word", string.Empty);
		}

		public int ReadInteger(ReadTypes type, string what, string where)
		{
			string token = this.Next(what, where);
			int value;
			if (!int.TryParse(token, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
			{
				throw this.Bad(token, "an integer", what, where);
			}

			return value;
		}

		public short ReadShort(ReadTypes type, string what, string where)
		{
			string token = this.Next(what, where);
			short value;
			if (!short.TryParse(token, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
			{
				throw this.Bad(token, "a short integer", what, where);
			}

			return value;
		}

		/// <summary>A number in the invariant culture (the current culture's decimal separator is accepted too).</summary>
		public float ReadSingle(ReadTypes type, string what, string where)
		{
			string token = this.Next(what, where);
			float value;
			if (!float.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out value)
				&& !float.TryParse(token, NumberStyles.Float, CultureInfo.CurrentCulture, out value))
			{
				throw this.Bad(token, "a number", what, where);
			}

			return value;
		}

		/// <summary>"1"/"0" or "true"/"false" (any case).</summary>
		public bool ReadBoolean(ReadTypes type)
		{
			string token = this.Next("a true/false value", string.Empty);
			switch (token.ToLowerInvariant())
			{
				case "1":
				case "true":
					return true;
				case "0":
				case "false":
					return false;
				default:
					throw this.Bad(token, "0 or 1", "a true/false value", string.Empty);
			}
		}
		#endregion

		#region Helpers
		private string Next(string what, string where)
		{
			while (this.tokens.Count == 0)
			{
				string line = this.reader.ReadLine();
				if (line == null)
				{
					throw new EndOfStreamException("Unexpected end of file after line " + this.lineNumber + " while reading " + Describe(what, where) + ".");
				}

				this.lineNumber++;
				if (this.echo)
				{
					System.Diagnostics.Debug.WriteLine(line);
				}

				int comment = line.IndexOf('!');
				if (comment >= 0)
				{
					line = line.Substring(0, comment);
				}

				foreach (string token in line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
				{
					this.tokens.Enqueue(token);
				}
			}

			return this.tokens.Dequeue();
		}

		private InvalidDataException Bad(string token, string expected, string what, string where)
		{
			return new InvalidDataException("Line " + this.lineNumber + ": \"" + token + "\" is not " + expected + " (reading " + Describe(what, where) + ").");
		}

		private static string Describe(string what, string where)
		{
			if (string.IsNullOrEmpty(where))
			{
				return string.IsNullOrEmpty(what) ? "a value" : what;
			}

			return (string.IsNullOrEmpty(what) ? "a value" : what) + ", " + where;
		}
		#endregion
	}
}
