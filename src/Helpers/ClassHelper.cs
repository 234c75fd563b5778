/*
 * Provides a status-and-message pair and a TextWriter that forwards every write to the attached
 * debugger's log, tagged with a fixed level and category. Each write overload first checks that
 * the writer has not been disposed, then passes its text straight to Debugger.Log, so nothing is
 * buffered. The repository's Save assigns one of these writers as the data context log.
 */
using System;
using System.IO;
using System.Text;
using System.Globalization;

namespace Dalrovio.Helpers
{
    public class ControllerStatus
    {
        private int _status;
        public int Status { get { return _status; } set { _status = value; } }
        private string _message;
        public string Message { get { return _message; } set { _message = value; } }
        public ControllerStatus(int status, string message)
        {
            this.Status = status;
            this.Message = message;
        }
        /// <summary>
        /// Unset status: -1 and an empty message rather than null.
        /// </summary>
        public ControllerStatus()
        {
            this.Status = -1;
            this.Message = "";
        }
    }

    public class DebuggerWriter : TextWriter
    {
        /// <summary>
        /// Cleared by Dispose; every Write overload throws ObjectDisposedException once it is
        /// false.
        /// </summary>
        private bool isOpen;
        /// <summary>
        /// Static, so one encoding instance is created lazily on first access and shared by all
        /// writers.
        /// </summary>
        private static UnicodeEncoding encoding;
        private readonly int level;
        private readonly string category;

        public DebuggerWriter() : this(0, System.Diagnostics.Debugger.DefaultCategory) { }
        public DebuggerWriter(int level, string category) : this(level, category, CultureInfo.CurrentCulture) { }
        public DebuggerWriter(int level, string category, IFormatProvider formatProvider) : base(formatProvider)
        {
            this.level = level;
            this.category = category;
            this.isOpen = true;
        }

        protected override void Dispose(bool disposing)
        {
            this.isOpen = false;
            base.Dispose(disposing);
        }

        public override void Write(char value)
        {
            if (!this.isOpen)
            {
                throw new ObjectDisposedException(null);
            }
            System.Diagnostics.Debugger.Log(this.level, this.category, value.ToString());
        }

        public override void Write(string value)
        {
            if (!this.isOpen)
            {
                throw new ObjectDisposedException(null);
            }
            if (value != null)
            {
                System.Diagnostics.Debugger.Log(this.level, this.category, value);
            }
        }

        public override void Write(char[] buffer, int index, int count)
        {
            if (!this.isOpen)
            {
                throw new ObjectDisposedException(null);
            }
            // Invalid arguments go to the base overload, which validates them and throws the
            // matching argument exception, so the Log call below is reached only with a valid
            // range.
            if (buffer == null || index < 0 || count < 0 || buffer.Length - index < count)
            {
                base.Write(buffer, index, count);
            }
            System.Diagnostics.Debugger.Log(this.level, this.category, new string(buffer, index, count));
        }

        public override System.Text.Encoding Encoding
        {
            get
            {
                if (encoding == null)
                {
                    // Little-endian UTF-16 with no byte order mark.
                    encoding = new UnicodeEncoding(false, false);
                }
                return encoding;
            }
        }

        public int Level
        {
            get
            {
                return level;
            }
        }

        public string Category
        {
            get
            {
                return category;
            }
        }
    }
}
