/*
 * Pairs a TsneMessageType with an untyped payload object; both are set through the constructor and
 * stay writable afterwards.
 */
namespace DalmeDor.Model.OldData
{
    public class TsneMessageModel
    {
        private TsneMessageType _messageType;
        public TsneMessageType MessageType
        {
            get { return _messageType; }
            set { _messageType = value; }
        }

        /// <summary>
        /// The constructor always assigns Value, which replaces this empty-string default, so a
        /// null argument leaves Value null.
        /// </summary>
        private object _value = "";
        public object Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public TsneMessageModel(TsneMessageType messageType, object value)
        {
            MessageType = messageType;
            Value = value;
        }
    }
}
