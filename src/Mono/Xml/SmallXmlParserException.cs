/*
 * Parser error that carries the line and column where it occurred and also puts both in the
 * message. For example, "bad tag", 3 and 7 give "bad tag. At (3,7)".
 */
using System;

namespace Mono.Xml
{
    internal class SmallXmlParserException : SystemException
    {
        private int line;
        private int column;

        public SmallXmlParserException(string msg, int line, int column)
            : base(string.Format("{0}. At ({1},{2})", msg, line, column))
        {
            this.line = line;
            this.column = column;
        }

        public int Line
        {
            get { return line; }
        }

        public int Column
        {
            get { return column; }
        }
    }
}
