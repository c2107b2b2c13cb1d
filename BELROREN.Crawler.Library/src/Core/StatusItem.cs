/*
 * Describes a status entry with its state, type, value, creation and finish times, and a message
 * and stack trace.
 */
using System;
using System.ServiceModel;

namespace BELROREN.Crawler.Library.Core
{
    [ServiceContract]
    public class StatusItem
    {
        public StatusItemState State { get; set; }
        public int Id { get; set; }
        public string Type { get; set; }
        public string Value { get; set; }
        public DateTime Created { get; set; }
        public DateTime Finished { get; set; }
        public string Message { get; set; }
        public string StackTrace { get; set; }

        /// <summary>
        /// Equality and the hash code use only Id, so two entries with the same Id match in lists
        /// and sets even when their other fields differ.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is StatusItem)
            {
                return (obj as StatusItem).Id == Id;                
            }

            return false;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public override string ToString()
        {
            // Formats as [Id] Type (State) - Created : Value; Finished, Message and StackTrace are
            // left out.
            return string.Format("[{1}] {2} ({0}) - {4} : {3}", State, Id, Type, Value, Created);
        }
    }
}
