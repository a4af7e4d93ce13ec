// Stand-in for the maker's base library JamesBase (not served): an error that carries a negative
// return code.
using System;

namespace JamesBase
{
    public class jmsException : Exception
    {
        public jmsException(string message, long retId, object sender)
            : base(message)
        {
            RetId = retId;
            Sender = sender;
        }

        public long RetId { get; }

        public object Sender { get; }

        /// <summary> Throws a jmsException with value as its code when value is negative. </summary>
        public static void MinusCheck(long value, string message, object sender)
        {
            if (value < 0) throw new jmsException(message, value, sender);
        }
    }
}
