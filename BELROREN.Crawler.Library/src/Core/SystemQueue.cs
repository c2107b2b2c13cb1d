/*
 * Keeps one global FIFO of PriorityUri items in a linked list, plus a map from host to HostQueue.
 * Enqueue and Dequeue use only the global list in arrival order and ignore priority. CreateQueue
 * adds a host's queue on first request.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELROREN.Crawler.Library.Core
{
    public class SystemQueue
    {
        private LinkedList<PriorityUri> _queue;
        private Dictionary<int, LinkedList<HostQueue>> _priorityHostQueues;
        private Dictionary<Host, HostQueue> _hostQueues;
        private Dictionary<Host, HostRegistration> _hostRegistrations;

        public SystemQueue()
        {
            this._hostQueues = new Dictionary<Host, HostQueue>();
            this._priorityHostQueues = new Dictionary<int, LinkedList<HostQueue>>();
            this._hostRegistrations = new Dictionary<Host, HostRegistration>();            
            this._queue = new LinkedList<PriorityUri>();
        }

        /// <summary>
        /// Returns true with a new priority-0 queue for a host not seen before. Otherwise it
        /// returns false and passes the existing queue out. A null host makes the dictionary throw.
        /// </summary>
        public Boolean CreateQueue(Host host, out HostQueue queue)
        {
            queue = null;

            if (!this._hostQueues.TryGetValue(host, out queue))
            {
                queue = new HostQueue(0);
                this._hostQueues.Add(host, queue);
                return (true);
            }

            return (false);
        }

        public void Enqueue(PriorityUri item)
        {
            this._queue.AddLast(item);
        }

        /// <summary>
        /// Takes up to batch items in insertion order. It returns an empty array when the queue is
        /// empty or batch is 0 or less.
        /// </summary>
        public PriorityUri[] Dequeue(int batch)
        {
            var uris = new List<PriorityUri>();
            while (this._queue.First != null
                && 0 < batch)
            {
                uris.Add(this._queue.First.Value);
                this._queue.RemoveFirst();

                batch--;
            }

            return (uris.ToArray());
        }        
    }
}
