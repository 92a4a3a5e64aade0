using System;
using System.Linq;
using System.Runtime.CompilerServices;

// This provides a "delay" buffer between the events being generated and the processor that consumes the events.
// Useful if you have a high rate of events (e.g. 200 Hz) but only need to process the data they contain at a lower rate (e.g. 20 Hz)


namespace NanoFlashUpdater
{
    /// <summary>
    /// Converter for a type where the accessor function for the eventargs container is in an anonymous type, so we create a unique class in order
    /// to do type binding on a generic delegate deferral
    /// </summary>
    /// <typeparam name="EventArgsT">this passed in value is used as the return type for the client.</typeparam>
    public abstract class DelayedEventProcessor<EventArgsT, EventOwnerT> : DelayedProcessor
        where EventArgsT : EventArgs, new()
    {
        /// <summary>
        /// delegate to the client's event, consumed by the receiving class.  Expose this as the real event.
        /// </summary>
        private EventHandler<EventArgsT> _Event;


        /// <summary>
        /// The object that has the event -- used as the sender for the event call
        /// </summary>
        private EventOwnerT _EventOwner;

        /// <summary>
        /// The eventargs used in the event call
        /// </summary>
        private EventArgsT _LastEventArgs;

        /// <summary>
        /// Event called by clients to subscribe
        /// </summary>
        public event EventHandler<EventArgsT> Event
        {
            // Synchronized on an instance accessor locks this object, so concurrent add and remove
            // calls cannot lose a subscriber while the delegate is being recombined.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _Event += value;
            }
            // Uses the same lock as add, so a removal cannot interleave with an addition.
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _Event -= value;
            }
        }

        /// <summary>
        /// Each derived class needs a way to construct the EventArgsT type, so it must implement a functor that defines its construction
        /// in a type-friendly way.
        /// </summary>
        /// <returns></returns>
        protected abstract EventArgsFunctor GetEventArgsFunctor();

        /// <summary>
        /// Construct the delay processor component; see description for more information
        /// </summary>
        /// <param name="eventOwner"></param>
        protected DelayedEventProcessor(EventOwnerT eventOwner)
        {
            _EventOwner = eventOwner;
            // Stays null until the first processing pass that has a subscriber; readers of
            // LastEventArgs must handle null before then.
            _LastEventArgs = default(EventArgsT);
        }

        /// <summary>
        /// The stored event from the producer end, which is transferred to the consumer as an OnEvent call
        /// </summary>
        public EventArgsT LastEventArgs
        {
            get { return _LastEventArgs; }
            private set { _LastEventArgs = value; }
        }

        /// <summary>
        /// Lets each derived class build its EventArgsT; the new() constraint alone would only give
        /// an empty instance.
        /// </summary>
        protected abstract class EventArgsFunctor
        {
            public abstract EventArgsT Construct();
        }

        /// <summary>
        /// Runs at the slower consumer rate, so each call delivers one fresh snapshot rather than
        /// every event the producer raised.
        /// </summary>
        protected override void DoProcessing()
        {
            // A new functor is requested on every pass, so a derived class may return one that
            // captures its current state.
            EventArgsFunctor functor = GetEventArgsFunctor();
            // Copying the delegate first means a subscriber removed on another thread after this
            // point still gets this call, but the null check below cannot race.
            EventHandler<EventArgsT> eventHandler = _Event;
            if (eventHandler != null)
            {
                // Args are built only when someone is subscribed, so with no subscriber
                // LastEventArgs keeps its previous value.
                LastEventArgs = functor.Construct();  // we cache the event args
                // The owner, not this processor, is passed as sender so handlers see the object
                // that exposes the event.
                eventHandler(_EventOwner, LastEventArgs);
            }
        }
    }
}
