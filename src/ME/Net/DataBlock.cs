/*
 * Holds byte arrays with a read position and passes them through a locked double-ended list of
 * outgoing data. Callers wrap an array in a DataBlock and add it with PushBack. A consumer takes
 * blocks with Peek or Pop and moves offset as it uses bytes, and PushFront puts a block back at
 * the head. An empty queue yields DataBlock.Empty, which callers detect with IsEmpty.
 */
using System.Collections.Generic;
using System.Net.Sockets;

namespace ME.Net
{
    /// <summary>
    /// TCP bytes stream, wrapper for
    /// </summary> 
    public struct DataBlock 
    {
        /// <summary>
        /// Never assigned, so its array stays null and IsEmpty returns true for it.
        /// </summary>
        public static DataBlock Empty;

        private byte[] _data;
        private int _readOffset;

        public DataBlock(byte[] data)
        {
            this._data = data;
            this._readOffset = 0;
        }

        public bool IsEmpty()
        {
            return (_data == null);            
        }
        public byte[] data { get { return this._data; } }

        /// <summary>
        /// Gives the bytes left after the read position: a 10-byte array at offset 4 gives 6. It
        /// reads _data.Length, so the block must not be empty.
        /// </summary>
        public int size { get { return this._data.Length - this._readOffset; } }

        public int offset {
            get {
                return this._readOffset;
            }
            // There is no range check, so keeping the value between 0 and data.Length is what
            // stops size going negative.
            set {
                this._readOffset = value;
            }
        }


       
    }

    /// <summary>
    /// DataBlockQueue is Thread-Safe
    /// </summary>
    public class DataBlockQueue 
    {
        LinkedList<DataBlock> _sendQ = new LinkedList<DataBlock>();

        public DataBlockQueue() { }
       

        public int count
        {
            get
            {
                // Every member locks this same private list, so threads see each add or remove as
                // a whole.
                lock (this._sendQ)
                {
                    return this._sendQ.Count;
                }
            }
        }

        /// <summary>
        /// Returns the object at the beginning of the DataBlockQueue without removing it.
        /// </summary>
        /// <returns>The object at the beginning of the DataBlockQueue, or DataBlock.Empty if the queue is empty.</returns>
        public DataBlock Peek()
        {
            lock (this._sendQ)
            {
                if (this._sendQ.Count == 0) return DataBlock.Empty;
                // DataBlock is a struct, so this returns a copy: moving its offset leaves the
                // queued block unchanged, though both share one byte array.
                return _sendQ.First.Value;
            }
        }


        /// <summary>
        /// Removes and returns the object at the beginning of the DataBlockQueue.
        /// </summary>
        /// <returns>The removed object, or DataBlock.Empty if the queue is empty.</returns>
        public DataBlock Pop()
        {
            DataBlock v = DataBlock.Empty;
            lock (this._sendQ)
            {
                if (this._sendQ.Count > 0)
                {
                    v = this._sendQ.First.Value;
                    this._sendQ.RemoveFirst();
                }
            }
            return v;

        }

        

        /// <summary>
        /// Inserts an object at the beginning of the DataBlockQueue.
        /// </summary>
        /// <param name="d"></param>
        public void PushFront(DataBlock d)
        {
            lock (this._sendQ)
            {
                // The next Pop or Peek returns this block ahead of the older ones.
                this._sendQ.AddFirst(d);
            }
        }

        /// <summary>
        /// Adds an object to the end of the DataBlockQueue.
        /// </summary>
        /// <param name="d"></param>
        public void PushBack(DataBlock d)
        {
            lock (this._sendQ)
            {
                _sendQ.AddLast(d);
            }
        }
    }
}
