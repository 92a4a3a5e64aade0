using System;
using System.Media;
using System.Windows.Forms;

namespace NanoFlashUpdater
{
    /// <summary>
    /// The base class for delay-able processors.
    /// A delay-able processor is one that can be told to delay it's processing, 
    /// and if any processing should be done when the delay is removed, then the 
    /// processor will process only once.
    /// </summary>
    public abstract class DelayedProcessor
    {
        private int _ProcessingDelayCount;
        /// <summary>
        /// Set when QueueProcessing arrives during a delay. Any number of such calls collapse into
        /// this one flag, so DoProcessing runs at most once when the delay is released.
        /// </summary>
        private bool _bProcessingPending;

        /// <summary>
        /// The derived processor class should override this method and do whatever custom processing
        /// it should do.
        /// </summary>
        protected abstract void DoProcessing();

        /// <summary>
        /// Construction, which simply sets the delay count to zero.
        /// </summary>
        protected DelayedProcessor()
        {

            ProcessingDelayCount = 0;
            IsProcessingPending = false;
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~DelayedProcessor()
        {
        }

        /// <summary>
        /// This method should be called when a delay is desired. To undo the delay, call 
        /// the RemoveDelay method. Delays can be stacked up and need as many RemoveDelay calls
        /// as AddDelay calls to remove the delay.
        /// </summary>
        /// <returns>The new delay count after this addition.</returns>
        public int AddDelay()
        {
            ProcessingDelayCount++;
            return ProcessingDelayCount;
        }

        /// <summary>
        /// Call this method when processing needs to be performed. If processing is delayed then 
        /// this call is remembered for processing later when the delay is removed.
        /// </summary>
        public virtual void QueueProcessing()
        {
            // While any delay is held, the request is only recorded. For example, three
            // QueueProcessing calls under one AddDelay give a single DoProcessing at the matching
            // RemoveDelay.
            if (IsProcessingDelayed)
            {
                IsProcessingPending = true;
                return;
            }

            DoProcessing();
        }

        /// <summary>
        /// Call this method to remove the effect of the AddDelay method. The number of
        /// RemoveDelay calls needed to clear a delay is equal to the number of AddDelay calls that 
        /// was made.
        /// </summary>
        /// <returns>The new delay count after this removal.</returns>
        public int RemoveDelay()
        {
            ProcessingDelayCount--;

            // Processing runs only when the count has dropped to zero or below and a request is
            // pending. The flag is cleared before DoProcessing, so a request queued under a new
            // delay taken inside DoProcessing is kept rather than wiped.
            if (!IsProcessingDelayed && IsProcessingPending)
            {
                IsProcessingPending = false;
                DoProcessing();
            }

            return ProcessingDelayCount;
        }

        /// <summary>
        /// This property determines if processing has been delayed.
        /// </summary>
        public bool IsProcessingDelayed
        {
            // A count of zero or below means not delayed.
            get { return ProcessingDelayCount > 0; }
        }

        /// <summary>
        /// This property determines if processing is pending.
        /// </summary>
        public bool IsProcessingPending
        {
            get { return _bProcessingPending; }
            private set { _bProcessingPending = value; }
        }

        /// <summary>
        /// This property indicates the present delay count.
        /// </summary>
        public int ProcessingDelayCount
        {
            get { return _ProcessingDelayCount; }
            private set { _ProcessingDelayCount = value; }

        }

        /// <summary>
        /// This class provides a using block mechanism to assure that a processor's delays
        /// is set back before the using block ends.
        /// </summary>
        public class Block: IDisposable
        {
            private bool _bIsDisposed;
            private DelayedProcessor _Processor;

            /// <summary>
            /// The constructor automatically performs an AddDelay call.
            /// </summary>
            /// <param name="processor"></param>
            public Block(DelayedProcessor processor)
            {
                _Processor = processor;
                // The delay is held from construction until Dispose. A using block therefore
                // defers every QueueProcessing in its body to one run at its end.
                _Processor.AddDelay();
            }

            /// <summary>
            /// The destructor makes sure that dispose has been called.
            /// </summary>
            ~Block()
            {
                Dispose(false);
            }

            /// <summary>
            /// Implement the IDisposable interface.
            /// </summary>
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            private void Dispose(bool disposing)
            {
                // This guard makes repeated Dispose calls remove only one delay.
                if (!_bIsDisposed)
                {
                    // Only an explicit Dispose releases the delay. A Block reached only by the
                    // finalizer never calls RemoveDelay.
                    if (disposing)
                    {
                        _Processor.RemoveDelay();
                        _Processor = null;
                    }
                }
                _bIsDisposed = true;
            }
        }
    }
}
