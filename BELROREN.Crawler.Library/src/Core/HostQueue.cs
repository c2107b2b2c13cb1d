/*
 * A per-host URI queue kept as a linked list of FIFO containers, one per distinct priority, in
 * descending priority order. Enqueue finds or inserts the matching container and reports whether
 * it was empty. Dequeue takes a batch only from the container with exactly the requested priority.
 * Both methods record their time in finally, even when they throw or find nothing.
 */
using BELROREN.Crawler.Library.Contracts;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BELROREN.Crawler.Library.Core
{
    public class HostQueue
    {
        /// <summary>
        /// Containers are sorted highest priority first, and no two share a priority. Emptied
        /// containers stay in the list.
        /// </summary>
        private readonly LinkedList<PriorityUriChainContainer> _priorityQueues;
        private DateTime _lastDequeue;
        private DateTime _lastEnqueue;
                
        private int _priority;
        public int Priority
        {
            get { return this._priority; }
            internal set { this._priority = value; }
        }

        public HostQueue(int priority)
        {
            this.Priority = priority;            
            this._priorityQueues = new LinkedList<PriorityUriChainContainer>();
        }

        public DateTime LastEnqueue
        {
            get { return this._lastEnqueue; }
        }

        public DateTime LastDequeue
        {
            get { return this._lastDequeue; }
        }

        /// <summary>
        /// Scans every container, because emptied ones are never removed.
        /// </summary>
        public Boolean HasMore
        {
            get 
            {
                foreach (var container in this._priorityQueues)
                    if (container.First != null)
                        return (true);

                return (false);
            }
        }

        public EnqueueResult Enqueue(PriorityUri uri)
        {
            try
            {
                // The walk stops at the first container whose priority is at most the URI's. With
                // containers 5 and 2, priority 3 stops at 2 and is inserted before it, giving 5,
                // 3, 2; priority 1 reaches the end and is appended.
                var current = this._priorityQueues.First;
                while (current != null)
                {
                    if (uri.Priority >= current.Value.Priority)
                        break;
                    current = current.Next;
                }

                if (current == null)
                    current = this._priorityQueues.AddLast(new PriorityUriChainContainer(uri.Priority));
                else
                    if (current.Value.Priority != uri.Priority)
                        current = this._priorityQueues.AddBefore(current, new PriorityUriChainContainer(uri.Priority));

                // Emptiness is checked before adding, so NewPriority means the container was
                // empty at this moment.
                var result = current.Value.First == null ? EnqueueResult.NewPriority : EnqueueResult.ExistingPriority;
                current.Value.Enqueue(uri);

                return (result);
            }
            finally
            {
                // Updated even when Enqueue throws.
                this._lastEnqueue = DateTime.Now;
            }
        }

        /// <summary>
        /// Returns null when no container has exactly this priority, but an empty array when one
        /// exists and is empty. A higher or lower priority is never taken instead.
        /// </summary>
        public PriorityUri[] Dequeue(int batch, int priority)
        {
            try
            {
                var current = this._priorityQueues.First;
                while (current != null)
                {
                    if (priority >= current.Value.Priority)
                        break;
                    current = current.Next;
                }

                if ((current != null) && (current.Value.Priority == priority))
                    return (current.Value.Dequeue(batch));

                return (null);
            }
            finally
            {
                this._lastDequeue = DateTime.Now;
            }
        }
    }
}
