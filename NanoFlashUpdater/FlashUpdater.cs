using System;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Diagnostics;
using System.Threading;
using System.Runtime.InteropServices;
using Utilities;
using NanoBaseComm;
using NanoProject;

namespace NanoFlashUpdater
{
  public sealed class FlashUpdater : IDisposable
  {
    #region Inner Classes
    /// <summary>
    /// Firmware revision as major.minor, compared major first and then minor.
    /// </summary>
    public class Revision : IComparable
    {
      #region Public
      public Revision(uint majorRevNum, uint minorRevNum)
      {
        _MajorRevNum = majorRevNum;
        _MinorRevNum = minorRevNum;
      }

      /// <summary>
      /// Expects exactly one dot with unsigned integers on both sides. "2.07" gives 2 and 7; "2",
      /// "2.0.1" or "2.x" throw FormatException.
      /// </summary>
      public Revision(string revisionStr)
      {
        string[] splitStr = revisionStr.Split('.');
        if ((splitStr.Length != 2)
            || (!uint.TryParse(splitStr[0], out _MajorRevNum))
            || (!uint.TryParse(splitStr[1], out _MinorRevNum)))
        {
          throw new FormatException("String does not have revision format");
        }
      }
      #endregion

      #region IComparable Members

      /// <summary>
      /// Numeric comparison, so 2.10 is newer than 2.9 and "2.07" equals "2.7". Any Revision is
      /// greater than null; other types throw ArgumentException.
      /// </summary>
      public int CompareTo(object obj)
      {
        if (obj is Revision)
        {
          Revision rev = (Revision)obj;
          int nResp = (_MajorRevNum.CompareTo(rev._MajorRevNum));
          if (0 == nResp)
          {
            nResp = (_MinorRevNum.CompareTo(rev._MinorRevNum));
          }
          return nResp;
        }
        else
        {
          if (null == obj)
          {
            return Int16.MaxValue; // If FlashUpdater.Revision version is null, then it is newer because the minimum value
          }
          else
          {
            throw new ArgumentException("object is not a Revision");
          }
        }
      }

      #endregion

      public override bool Equals(object obj)
      {
        if (obj == null)
          return false;

        Revision objAsRev = obj as Revision;

        if (objAsRev == null)
          return false;

        return ((_MajorRevNum == objAsRev._MajorRevNum) && (_MinorRevNum == objAsRev._MinorRevNum));
      }

      /// <summary>
      /// Equal revisions give equal hashes. Different ones may collide: 1.2 and 2.1 both give 3.
      /// </summary>
      public override int GetHashCode()
      {
        return (int)(_MajorRevNum ^ _MinorRevNum);
      }

      /// <summary>
      /// There is no separator: the major number is followed by the minor padded to two digits, so
      /// 2.7 prints "207".
      /// </summary>
      public override string ToString()
      {
        string revisionStr = _MajorRevNum.ToString();
        revisionStr += _MinorRevNum.ToString("D2");
        return revisionStr;
      }

      #region Members
      uint _MajorRevNum, _MinorRevNum;

      public uint MinorRevNum
      {
        get { return _MinorRevNum; }
      }

      public uint MajorRevNum
      {
        get { return _MajorRevNum; }
      }
      #endregion      
    }

    // Implicity thread-safe by the grace of DelayedProcessor  
    internal sealed class ProcessorBlock : IDisposable
    {
      /// <summary>
      /// While an instance is alive, the updater's state and progress change processors are
      /// blocked, so changes made inside a using block are reported together when it is disposed.
      /// Instances must be disposed explicitly, because the finalizer does not release the blocks.
      /// </summary>
      public ProcessorBlock(FlashUpdater updater)
      {
        _StateEventProcessorBlock = new DelayedProcessor.Block(
          updater._StateChangeEventProcessor);
        _ProgressEventProcessorBlock = new DelayedProcessor.Block(
          updater._ProgressChangeEventProcessor);
      }

      ~ProcessorBlock()
      {
        Dispose(false);
      }

      #region IDisposable Members
      public void Dispose()
      {
        Dispose(true);
        GC.SuppressFinalize(this);
      }

      void Dispose(bool disposing)
      {
        if (false == _bIsDisposed)
        {
          if (disposing)
          {
            _StateEventProcessorBlock.Dispose();
            _ProgressEventProcessorBlock.Dispose();
            _StateEventProcessorBlock = null;
            _ProgressEventProcessorBlock = null;
          }
        }
        _bIsDisposed = true;
      }
      #endregion

      #region Data
      bool _bIsDisposed;
      DelayedProcessor.Block _StateEventProcessorBlock;
      DelayedProcessor.Block _ProgressEventProcessorBlock;
      #endregion
    }

    public sealed class Progress
    {
      #region Public
      #region Events
      #region ProgressChangeEvent
      internal sealed class ChangeEventProcessor : DelayedEventProcessor<Progress.ChangeEventArgs, FlashUpdater>
      {
        /// <summary>
        /// The updater creates its processors before its Progress and State, so these fields are
        /// null here and are filled in on the first QueueProcessing.
        /// </summary>
        public ChangeEventProcessor(FlashUpdater updater)
          : base(updater)
        {
          _Updater = updater;
          _UpdaterState = updater._State;
          _UpdaterProgress = updater._Progress;
        }

        public override void QueueProcessing()
        {
          if (_UpdaterState == null)
            _UpdaterState = _Updater._State;

          if (_UpdaterProgress == null)
            _UpdaterProgress = _Updater._Progress;

          base.QueueProcessing();
        }

        #region overrides
        protected override void DoProcessing()
        {
          // The maximum is at least 50 after Reset and only grows, so the division is never by
          // zero.
          double percentDone = ((double)_UpdaterProgress.Value) / ((double)_UpdaterProgress.Maximum);
          FlashUpdater.TraceInfo("  ProgressValue            = " + _UpdaterProgress.Value);
          FlashUpdater.TraceInfo("  ProgressMaxCount         = " + _UpdaterProgress.MaximumCount);
          FlashUpdater.TraceInfo("  ProgressMaximum          = " + _UpdaterProgress.Maximum);
          FlashUpdater.TraceInfo("  Percent Done             = " + percentDone.ToString("#0.#####%"));

          // A handler exception is traced and not rethrown, so it does not propagate out of
          // DoProcessing.
          try
          {
            base.DoProcessing();
          }
          catch (Exception e)
          {
            FlashUpdater.TraceWarning("Client Exception while firing ProgressChangeEvent: " + e.Message);
          }
        }

        protected override DelayedEventProcessor<ChangeEventArgs, FlashUpdater>.EventArgsFunctor
          GetEventArgsFunctor()
        {
          return new ProgressEventArgsFunctor(this);
        }

        class ProgressEventArgsFunctor : DelayedEventProcessor<ChangeEventArgs, FlashUpdater>.EventArgsFunctor
        {
          public ProgressEventArgsFunctor(ChangeEventProcessor theProcessor)
          {
            _TheProcessor = theProcessor;
          }

          /// <summary>
          /// The args copy the value, maximum and state when built, so handlers see a snapshot.
          /// </summary>
          public override Progress.ChangeEventArgs Construct()
          {
            return new Progress.ChangeEventArgs(
              _TheProcessor._UpdaterProgress.Value,
              _TheProcessor._UpdaterProgress.Maximum,
              _TheProcessor._UpdaterState);
          }

          ChangeEventProcessor _TheProcessor;
        }
        #endregion

        #region Data
        FlashUpdater _Updater;
        Progress _UpdaterProgress;
        State _UpdaterState;
        #endregion
      }
      #endregion

      public sealed class ChangeEventArgs : EventArgs
      {
        #region Public
        public ChangeEventArgs()
        {
        }

        #region Private
        internal ChangeEventArgs(int progressValue,
                                 int progressMaximum,
                                 State state)
        {
          _ProgressValue = progressValue;
          _ProgressMaximum = progressMaximum;
          _State = new State(state);
        }
        #endregion

        #region properties
        public int ProgressMaximum
        {
          get { return _ProgressMaximum; }
        }

        public int ProgressValue
        {
          get { return _ProgressValue; }
        }

        public State UpdaterState
        {
          get { return _State; }
        }
        #endregion
        #endregion

        #region Data
        int _ProgressValue;
        int _ProgressMaximum;
        State _State;
        #endregion
      }
      #endregion

      public int MaximumCount
      {
        get { return (int)_ProgressMaxCount; }
      }

      public int Maximum
      {
        get { return (int)_ProgressMaximum; }
      }

      public int Value
      {
        get { return (int)_ProgressValue; }
      }
      #endregion

      #region Private
      #region Methods
      //====================================================================//
      internal Progress(ChangeEventProcessor changeEventProcessor)
      //====================================================================//
      {
        _ChangeEventProcessor = changeEventProcessor;
        Reset();
      }

      //====================================================================//
      private int IncreaseProgressMaximum(int increaseMaxAmount)
      //====================================================================//
      {
        // Grows the step count. Once the count passes the shown maximum, it rescales so the bar
        // keeps its fraction and the remaining steps share what is left. Example: at value 25 of
        // 50 with increment 1, raising the count to 70 makes the maximum 70 and the value 35
        // (still 50 %). The 25 steps that were left plus the 20 new ones then move the bar by
        // 35/45 ≈ 0.78 each.
        FlashUpdater.TraceInfo("-- Increasing Progress Max or Max count by " + increaseMaxAmount);
        _ProgressMaxCount += increaseMaxAmount;

        // While the count stays at or below the maximum (50 after Reset), only the count changes
        // and each step keeps the current increment.
        if ((increaseMaxAmount > 0) && (MaximumCount > Maximum))
        {
          double extraSteps = MaximumCount - Maximum;
          double maxProgress = Maximum;
          // Value is truncated to an int, so the fraction kept is based on whole steps done.
          double curProgress = Value;
          double remainingMaxSteps = maxProgress - curProgress;
          double stepsLeft = remainingMaxSteps / _ProgressValueInc;
          double percentProgress = curProgress / maxProgress;
          _ProgressMaximum = MaximumCount;
          double newCurProgress = Maximum * percentProgress;
          _ProgressValue = newCurProgress;
          _ProgressValueInc = (Maximum - newCurProgress) / (stepsLeft + extraSteps);
        }

        return Maximum;
      }

      //====================================================================//
      public int Increment()
      //====================================================================//
      {
        // Adds one increment. A step that would reach the maximum first grows the count by one,
        // and that rescales only if the count then exceeds the maximum. Queues a progress event
        // and returns the truncated value.
        FlashUpdater.TraceInfo("-- Incrementing Progress, old value = " + Value);
        double newVal = _ProgressValue + _ProgressValueInc;
        if (newVal >= Maximum)
        {
          IncreaseProgressMaximum(1);
        }
        _ProgressValue = newVal;
        _ChangeEventProcessor.QueueProcessing();

        return Value;
      }

      //====================================================================//
      public void IncrementAndIncreaseMaximum(int increaseMaxAmount)
      //====================================================================//
      {
        // The count grows before the step, so the step is already measured against the new
        // maximum.
        IncreaseProgressMaximum(increaseMaxAmount);
        Increment();
      }

      //====================================================================//
      public void Reset()
      //====================================================================//
      {
        // The maximum starts at 50 and the count at 1, so the count can grow by 49 before the bar
        // first rescales.
        _ProgressMaximum = _ProgressMaxThreashold;
        _ProgressValueInc = 1;
        _ProgressValue = 0;
        _ProgressMaxCount = 1;
      }

      /// <summary>
      /// Used by the cleanup stage to fill the bar. Returns the value it had before, truncated.
      /// </summary>
      internal int SetValueToMaximum()
      {
        int retVal = (int)_ProgressValue;
        _ProgressValue = _ProgressMaximum;
        return retVal;
      }
      #endregion

      #region Data
      ChangeEventProcessor _ChangeEventProcessor;

      // DOUBLES ARE USED TO ALLOW INCREMENTS SMALLER THAN 1.
      double _ProgressValue;          // == # of progress steps done.
      double _ProgressMaxCount;        // == # of progress steps to do counting all increments 
      double _ProgressMaximum;        // == # of progress steps to do counting all increments but counting max's as 50
      double _ProgressValueInc;       // The amount that _ProgressValue should be incremented when a step is complete.
      readonly int _ProgressMaxThreashold = 50; // The initial value of _ProgressMaximum.
      #endregion
      #endregion
    }

    // Implicity thread-safe by the grace of DelayedProcessor  
    public sealed class State
    {
      #region Public
      #region Events
      #region StateChangeEvent
      internal sealed class ChangeEventProcessor : DelayedEventProcessor<State.ChangeEventArgs, FlashUpdater>
      {
        /// <summary>
        /// Created before the updater's State, so _UpdaterState is null here and is set on the
        /// first QueueProcessing.
        /// </summary>
        public ChangeEventProcessor(FlashUpdater updater)
          : base(updater)
        {
          _Updater = updater;
          _UpdaterState = updater._State;
        }

        public override void QueueProcessing()
        {
          if (_UpdaterState == null)
            _UpdaterState = _Updater._State;

          base.QueueProcessing();
        }

        protected override void DoProcessing()
        {
          FlashUpdater.TraceInfo("FlashUpdater State Changed");
          FlashUpdater.TraceInfo("  Overall Status           = " + _UpdaterState.OverallStatus);
          FlashUpdater.TraceInfo("  Stage                    = " + _UpdaterState.Stage);
          FlashUpdater.TraceInfo("  Stage Run State          = " + _UpdaterState.StageRunState);
          FlashUpdater.TraceInfo("  Stage Status             = " + _UpdaterState.StageStatus);
          FlashUpdater.TraceInfo("  Base Connection State    = " + _UpdaterState.BaseConnectionState);
          FlashUpdater.TraceInfo("  Base Connection Mode     = " + _UpdaterState.BaseConnectionMode);
          FlashUpdater.TraceInfo("  Display Connection State = " + _UpdaterState.DisplayConnectionState);
          FlashUpdater.TraceInfo("  Display Connection Mode  = " + _UpdaterState.DisplayConnectionMode);
          FlashUpdater.TraceInfo("  Bootloader Mode          = " + _UpdaterState.BootLoaderMode);
          FlashUpdater.TraceInfo("  Last Erased Block        = 0x" + _UpdaterState.LastErasedBlock.ToString("X"));
          FlashUpdater.TraceInfo("  Last Written Address     = 0x" + _UpdaterState.LastAddressWritten.ToString("X"));
          FlashUpdater.TraceInfo("  Last Verified Address    = 0x" + _UpdaterState.LastAddressVerified.ToString("X"));
          
          try
          {
            base.DoProcessing();
          }
          catch (Exception e)
          {
            FlashUpdater.TraceWarning("Client Exception while firing StateChangeEvent: " + e.Message);
          }
        }

        protected override DelayedEventProcessor<State.ChangeEventArgs, FlashUpdater>.EventArgsFunctor
          GetEventArgsFunctor()
        {
          return new StateEventArgsFunctor(this);
        }

        class StateEventArgsFunctor : DelayedEventProcessor<State.ChangeEventArgs, FlashUpdater>.EventArgsFunctor
        {
          public StateEventArgsFunctor(ChangeEventProcessor theManager)
          {
            _TheManager = theManager;
          }

          public override State.ChangeEventArgs Construct()
          {
            return new State.ChangeEventArgs(_TheManager._UpdaterState);
          }

          ChangeEventProcessor _TheManager;
        }

        #region Data
        FlashUpdater _Updater;
        State _UpdaterState;
        #endregion
      }
      #endregion

      public sealed class ChangeEventArgs : EventArgs
      {
        #region Public
        public ChangeEventArgs()
        {
        }

        #region Private
        /// <summary>
        /// The state is copied so later changes made by the updater do not show through to
        /// handlers.
        /// </summary>
        internal ChangeEventArgs(State state)
        {
          _State = new State(state);

          _bIsNoOrCancel = false;
        }
        #endregion

        #region properties
        public State State
        {
          get { return _State; }
        }

        public bool IsNoOrCancel
        {
          get { return _bIsNoOrCancel; }
          // Only true is stored. Once any handler answers no, a later handler cannot set it back
          // to false.
          set
          {
            if (true == value)
              _bIsNoOrCancel = value;
          }
        }
        #endregion

        #endregion

        #region Data
        State _State;
        bool _bIsNoOrCancel;
        #endregion
      }
      #endregion

      #region Properties
      public StatusT OverallStatus
      {
        get { return _OverallStatus; }
        private set
        {
          if (_OverallStatus != value)
          {
            FlashUpdater.TraceInfo("Setting OverallStatus = " + value);
            _OverallStatus = value;
          }
        }
      }

      public StageT Stage
      {
        get { return _Stage; }
        private set { _Stage = value; }
      }

      //====================================================================//
      // called by creator (FlashUpdater)
      internal StageT StartStage(StageT newStage)
      //====================================================================//
      {
        // Each stage starts at SUCCESS, so StageStatus covers the current stage only while
        // OverallStatus carries across stages. Adds two steps to the count and takes one of them;
        // EndStage takes the other.
        StageStatus = StatusT.SUCCESS;
        StageRunState = RunStateT.RUNNING;
        StageT oldStage = Stage;
        Stage = newStage;
        _Progress.IncrementAndIncreaseMaximum(2);
        _ChangeEventProcessor.QueueProcessing();

        return oldStage;
      }

      //====================================================================//
      // called by creator (FlashUpdater)
      internal void EndStage()
      //====================================================================//
      {
        // Queues the ENDED event before moving the bar. CONSTRUCT leaves the bar alone, CLEANUP
        // fills it, and every other stage takes one step.
        StageRunState = RunStateT.ENDED;
        StageT stage = Stage;
        _ChangeEventProcessor.QueueProcessing();
        switch (stage)
        {
          case StageT.CONSTRUCT:
            break;

          case StageT.CLEANUP:
            _Progress.SetValueToMaximum();
            break;

          default:
            _Progress.Increment();
            break;
        }
      }

      public StatusT StageStatus
      {
        get { return _StageStatus; }
        private set { _StageStatus = value; }
      }

      //====================================================================//
      // called by creator (FlashUpdater)
      internal StatusT UpdateStageStatus(StatusT newStatus)
      //====================================================================//
      {
        // Rules for OverallStatus: the first error is kept and only CANCELLED can replace it; once
        // CANCELLED it never changes; warnings never change it; otherwise SUCCESS, errors and
        // CANCELLED replace it. Rules for StageStatus: an error is kept except against CANCELLED,
        // CANCELLED is kept, and anything else takes the new value, so a later SUCCESS clears a
        // warning. Returns the previous stage status.
        StatusT oldStageStatus = StageStatus;

        if (IsError(OverallStatus))
        {
          if (StatusT.CANCELLED != newStatus)
          {
            if (IsError(newStatus))
            {
              FlashUpdater.TraceInfo("Multiple errors occurred.  First error = " + OverallStatus +
                               ".  New error = " + newStatus);
            }
            else if (IsWarning(newStatus))
            {
              FlashUpdater.TraceInfo("Warning occurred after an error.  First error = " + OverallStatus +
                               ".  New warning = " + newStatus);
            }
          }
          else
          {
            FlashUpdater.TraceInfo("Cancelling after initial error = " + OverallStatus);
            OverallStatus = StatusT.CANCELLED;
          }
        }
        else if (StatusT.CANCELLED == OverallStatus)
        {
          if (IsError(newStatus))
          {
            FlashUpdater.TraceInfo("Error occurred while cancelling.  Error = " + newStatus);
          }
          else if (StatusT.CANCELLED == newStatus)
          {
            FlashUpdater.TraceInfo("Cancelling again.");
          }
          else if (IsWarning(newStatus))
          {
            FlashUpdater.TraceInfo("Warning occurred while cancelling.  Warning = " + newStatus);
          }
        }
        else if (false == IsWarning(newStatus))
        {
          OverallStatus = newStatus;
        }

        if (IsError(StageStatus))
        {
          if (StatusT.CANCELLED == newStatus)
          {
            StageStatus = StatusT.CANCELLED;
          }
        }
        else if (StatusT.CANCELLED != StageStatus)
        {
          StageStatus = newStatus;
        }

        // The event is queued whenever the requested status differs from the old stage status,
        // even when the rules above kept the old value.
        if (newStatus != oldStageStatus)
        {
          _ChangeEventProcessor.QueueProcessing();
        }

        return oldStageStatus;
      }

      public RunStateT StageRunState
      {
        get { return _StageRunState; }
        private set { _StageRunState = value; }
      }

      /// <summary>
      /// Entering ERASING, WRITING or VERIFYING zeroes the matching last block or address, so a new
      /// pass does not show the position of the previous one. Setting the same mode again neither
      /// resets anything nor queues an event.
      /// </summary>
      public BootloaderModeT BootLoaderMode
      {
        get
        {
          return _BootLoaderMode;
        }
        internal set
        {
          BootloaderModeT oldBootLoaderMode = BootLoaderMode;
          _BootLoaderMode = value;

          if (value != oldBootLoaderMode)
          {
            switch (value)
            {
              case BootloaderModeT.ERASING:
                LastErasedBlock = 0;
                break;

              case BootloaderModeT.WRITING:
                LastAddressWritten = 0;
                break;

              case BootloaderModeT.VERIFYING:
                LastAddressVerified = 0;
                break;
            }
            _ChangeEventProcessor.QueueProcessing();
          }
        }
      }

      public ConnectionStateT BaseConnectionState
      {
        get { return _BaseConnectionState; }
        internal set { SetConnectionState(value, _BaseConnectionMode, false, ref _BaseConnectionState); }
      }

      public ConnectionModeT BaseConnectionMode
      {
        get { return _BaseConnectionMode; }
        internal set { SetConnectionMode(value, ref _BaseConnectionState, ref _BaseConnectionMode); }
      }

      public ConnectionStateT DisplayConnectionState
      {
        get { return _DisplayConnectionState; }
        internal set { SetConnectionState(value, _DisplayConnectionMode, false, ref _DisplayConnectionState); }
      }

      public ConnectionModeT DisplayConnectionMode
      {
        get { return _DisplayConnectionMode; }
        internal set { SetConnectionMode(value, ref _DisplayConnectionState, ref _DisplayConnectionMode); }
      }

      /// <summary>
      /// Switching the mode of a unit whose state is not DISCONNECTED forces that state to
      /// DISCONNECTED. Callers therefore set the mode first and the state after it. Returns the
      /// previous mode.
      /// </summary>
      ConnectionModeT SetConnectionMode(ConnectionModeT newConnectionMode,
                                        ref ConnectionStateT io_ConnectionStateToReset,
                                        ref ConnectionModeT io_ConnectionModeToSet)
      {
        ConnectionModeT oldConnectionMode = io_ConnectionModeToSet;
        io_ConnectionModeToSet = newConnectionMode;

        if (io_ConnectionStateToReset == ConnectionStateT.DISCONNECTED)
        {
          if (newConnectionMode != oldConnectionMode)
            _ChangeEventProcessor.QueueProcessing();
        }
        else
        {
          SetConnectionState(ConnectionStateT.DISCONNECTED, io_ConnectionModeToSet, true, ref io_ConnectionStateToReset);
        }
        return oldConnectionMode;
      }

      ConnectionStateT SetConnectionState(ConnectionStateT newConnectionState,
                                          ConnectionModeT currentConnectionMode,
                                          bool bSettingConnectionMode,
                                          ref ConnectionStateT io_ConnectionStateToSet)
      {
        ConnectionStateT oldConnectionState = io_ConnectionStateToSet;
        io_ConnectionStateToSet = newConnectionState;

        if (newConnectionState != oldConnectionState)
          _ChangeEventProcessor.QueueProcessing();

        return oldConnectionState;
      }

      public uint LastErasedBlock
      {
        get { return _LastErasedBlock; }
        internal set
        {
          if (value != _LastErasedBlock)
          { _LastErasedBlock = value; _ChangeEventProcessor.QueueProcessing(); }
        }
      }

      public uint LastAddressWritten
      {
        get { return _LastAddressWritten; }
        internal set
        {
          if (value != _LastAddressWritten)
          { _LastAddressWritten = value; _ChangeEventProcessor.QueueProcessing(); }
        }
      }

      public uint LastAddressVerified
      {
        get { return _LastAddressVerified; }
        internal set
        {
          if (value != _LastAddressVerified)
          { _LastAddressVerified = value; _ChangeEventProcessor.QueueProcessing(); }
        }
      }

      public Revision BaseFileRevision
      {
        get { return _BaseFileRevision; }
      }

      public Revision DisplayFileRevision
      {
        get { return _DisplayFileRevision; }
      }

      public Revision PassThroughFileRevision

      {
        get { return _PassThroughFileRevision; }
      }

      // This is set during processing
      public Revision BaseRevision
      {
        get { return _BaseRevision; }
        internal set { _BaseRevision = value; }
      }
      
      // This is set during processing
      public uint BaseId
      {
        get { return _BaseId; }
        internal set { _BaseId = value; }
      }

      // This is set during processing
      public Revision DisplayRevision
      {
        get { return _DisplayRevision; }
        internal set { _DisplayRevision = value; }
      }
      #endregion

      #region Static methods
      /// <summary>
      /// Codes above CANCELLED (256) are errors and codes 1 to 255 are warnings. CANCELLED itself
      /// is neither.
      /// </summary>
      public static bool IsError(StatusT status)
      {
        return ((int)status > ((int)StatusT.CANCELLED));
      }

      public static bool IsWarning(StatusT status)
      {
        return ((int)status > ((int)StatusT.SUCCESS)) && ((int)status < ((int)StatusT.CANCELLED));
      }
      #endregion

      #endregion

      #region Internal/Private methods
      internal State(ChangeEventProcessor changeEventProcessor, Progress progress)
      {
        _ChangeEventProcessor = changeEventProcessor;
        _Progress = progress;
        _OverallStatus = StatusT.SUCCESS;
        _Stage = StageT.CONSTRUCT;
        _StageRunState = RunStateT.RUNNING;
        _StageStatus = StatusT.SUCCESS;
        ResetNonStageAndStatusMembers();
      }

      /// <summary>
      /// Shallow copy for event args: the processor, the progress and the Revision objects are
      /// shared, and every other field is copied.
      /// </summary>
      public State(State source)
      {
        _ChangeEventProcessor = source._ChangeEventProcessor;
        _Progress = source._Progress;
        _OverallStatus = source.OverallStatus;
        _Stage = source.Stage;
        _StageRunState = source.StageRunState;
        _StageStatus = source.StageStatus;
        _BootLoaderMode = source.BootLoaderMode;
        _BaseConnectionState = source.BaseConnectionState;
        _BaseConnectionMode = source.BaseConnectionMode;
        _DisplayConnectionState = source.DisplayConnectionState;
        _DisplayConnectionMode = source.DisplayConnectionMode;
        _LastErasedBlock = source._LastErasedBlock;
        _LastAddressWritten = source._LastAddressWritten;
        _LastAddressVerified = source._LastAddressVerified;
        _BaseFileRevision = source._BaseFileRevision;
        _DisplayFileRevision = source._DisplayFileRevision;
        _PassThroughFileRevision = source._PassThroughFileRevision;
        _BaseRevision = source._BaseRevision;
        _BaseId = source._BaseId;
        _DisplayRevision = source._DisplayRevision;
      }

      /// <summary>
      /// Starts a run at INITIALIZE, unlike the constructor's CONSTRUCT, and drops the revisions of
      /// the previous run. _BaseId is left as it is; GetDeviceConfiguration sets it to 0.
      /// </summary>
      internal void Reset()
      {
        _OverallStatus = StatusT.SUCCESS;
        _Stage = StageT.INITIALIZE;
        _StageRunState = RunStateT.RUNNING;
        _StageStatus = StatusT.SUCCESS;
        ResetNonStageAndStatusMembers();

        _ChangeEventProcessor.QueueProcessing();
      }

      void ResetNonStageAndStatusMembers()
      {
        _BootLoaderMode = BootloaderModeT.NOT_IN_BOOTLOADER_MODE;
        _BaseConnectionState = ConnectionStateT.DISCONNECTED;
        _BaseConnectionMode = ConnectionModeT.NEVER_SET;
        _DisplayConnectionState = ConnectionStateT.DISCONNECTED;
        _DisplayConnectionMode = ConnectionModeT.NEVER_SET;
        _LastErasedBlock = 0;                             
        _LastAddressWritten = 0;                          
        _LastAddressVerified = 0;
        _BaseFileRevision = null;
        _DisplayFileRevision = null;
        _PassThroughFileRevision = null;
        _BaseRevision = null;
        _DisplayRevision = null;
      }
      #endregion

      #region Data
      ChangeEventProcessor _ChangeEventProcessor;
      Progress _Progress;
      StatusT _OverallStatus;
      StageT _Stage;
      RunStateT _StageRunState;
      StatusT _StageStatus;
      BootloaderModeT _BootLoaderMode;          // DynamicallySet
      ConnectionStateT _BaseConnectionState;    // DynamicallySet
      ConnectionModeT _BaseConnectionMode;      // DynamicallySet
      ConnectionStateT _DisplayConnectionState; // DynamicallySet
      ConnectionModeT _DisplayConnectionMode;   // DynamicallySet
      uint _LastErasedBlock;                    // DynamicallySet
      uint _LastAddressWritten;                 // DynamicallySet    
      uint _LastAddressVerified;                // DynamicallySet

      // The Following are set internally during the update process and are after it end accurate.
      //    These variables are safe to read when not running.
      internal Revision _BaseFileRevision;
      internal Revision _DisplayFileRevision;
      internal Revision _PassThroughFileRevision;
      internal Revision _BaseRevision;
      internal Revision _DisplayRevision;
      internal uint _BaseId;
      #endregion
    }

    #endregion

    #region enums
    #region Updater/OverallProcess Status
    /// <summary>
    /// The numeric order carries meaning. IsWarning and IsError classify by range, so new warnings
    /// must stay between 1 and 255 and new errors must be above 256.
    /// </summary>
    public enum StatusT : int
    {
      // No problem occurred.
      SUCCESS = 0,

      // WARNINGS : There was a problem during the process, but we continue
      #region WARNINGS_COMBINED            
      // The device is too old to determine the update type.
      WARNING_GET_DEVICE_CONFIG_FAILED = 1,
      // Indicates that a direct bootloader connection could not be made, but should be.
      WARNING_NO_BOOTLOADER_CONNECTION = 2,
      // Indicates that a passthrough connection could not be made, but should be.
      WARNING_NO_PASSTHROUGH_CONNECTION = 3,
      // The base bootloader is already running.
      WARNING_BASE_BOOTLOADER_STILL_RUNNING = 4,
      #endregion

      // ERRORS : Same as warning, but we stop
      #region ERRORS + CANCELLATION       
      // User request or Error to force termination (hiding any warning codes)
      CANCELLED = 256,
      // The sfx is not a valid self extraction archive or missing needed files.
      ERROR_INVALID_SFX_FILE = 257,
      // There was a problem extracting the archive.
      ERROR_SFX_EXTRACTION_FAILED = 258,
      // A failure trying to connect to the device.
      ERROR_CONNECT_FAILED = 259,
      // Error while switching the bootloader mode.
      ERROR_SET_BOOTLOADMODE_FAILED = 260,
      // Error while trying to erase the firmware.
      ERROR_ERASE_FAILED = 261,
      // Error while trying to write the firmware.
      ERROR_WRITE_FAILED = 262,
      // Error while trying to verify the firmware.
      ERROR_VERIFICATION_FAILED = 263,
      // Some other error the updater did not anticipate.
      ERROR_OTHER_FAILURE = 264,
      #endregion
    }
    #endregion

    #region Run State
    public enum RunStateT : int
    { 
      // The UPDATER is currently running.
      RUNNING = 0,
      // The UPDATER has completed the current step.
      ENDED = 1
    }
    #endregion

    #region Stage of overall process - like a COG
    public enum StageT : int
    { 
      // Default stage indicating the construction of the clss.
      CONSTRUCT = 0,
      // Initialize the updater process.
      INITIALIZE,
      // Process the SFX.
      PROCESS_SFX,
      // Check if the bootloader is already running 
      CHECK_IF_BOOTLOADER_NOT_ALREADY_RUNNING,
      // Wait for input from c lient - Bootloader is already running.
      WAIT_FOR_INPUT_BOOTLOADER_ALREADY_RUNNING,
      // Wait for input from client - can update display
      WAIT_FOR_INPUT_QUERY_IF_UPDATE_DISPLAY,
      // Wait for input from client - can update base
      WAIT_FOR_INPUT_QUERY_IF_UPDATE_BASE,
      // Wait for input from client - SFX's Base ID does not match device
      WAIT_FOR_INPUT_BASE_ID_MISMATCH,            
      // Get the device configuration.
      GET_DEVICE_CONFIG,
      // File passthrough from base to Display
      PROGRAM_BASE_PASSTHROUGH,
      // Wait for input from client to power cycle device (after display update)
      WAIT_FOR_PASSTHROUGH_POWER_RESET,
      // Program the Display.
      PROGRAM_DISPLAY,
      // Program the Base.
      PROGRAM_BASE_APPLICATION,
      // The cleanup stage.
      CLEANUP
    }
    #endregion

    #region Bootloader Mode of current device
    public enum BootloaderModeT : int
    { 
      // Default mode before any attempt to change the bootloader mode has been made.
      NOT_IN_BOOTLOADER_MODE = 0,
      // The connection mode switch to bootloader is being made.
      ENTERING_BOOTLOADER_MODE,
      // The base is in the bootloader mode and has not started erasing or writing.
      IDLE_ENTERED_BOOTLOADER_MODE,
      // The base is in the bootloader mode and was interrupted.
      IDLE_OPERATION_INTERRUPTED,
      // The base is in the bootloader mode and is erasing
      ERASING,
      // The base is in the bootloader mode and has finished erasing.
      IDLE_ERASED,
      // Writing.     
      WRITING,
      // The base is in the bootloader mode and has finished writing.
      IDLE_WRITTEN,
      // Verifying.     
      VERIFYING,
      // The base is in the bootloader is in idle mode and verified successfully. 
      IDLE_VERIFIED,
    }
    #endregion

    #region Connection Mode
    public enum ConnectionModeT : int
    {
      // Connected to the application
      APPLICATION_CONNECTION = 0,
      // Connected to a bootloader
      BOOTLOADER_CONNECTION,
      // Passthrough
      PASSTHROUGH_CONNECTION,
      // Default mode before any attempt to change the connection mode has been made.
      NEVER_SET,
    }
    #endregion

    #region Connection State
    public enum ConnectionStateT : int
    {
      // In the process of connecting
      CONNECTING = 0,
      // Has connected
      CONNECTED,
      // In the process of disconnecting
      DISCONNECTING,
      // Has Disconnected
      DISCONNECTED,
      // ERROR: Failed to disconnect
      DISCONNECTION_FAILED
    }
    #endregion
    #endregion

    #region Private/Internal Inner classes
    enum BaseProcessingKindT
    {
      APPLICATION = 0,
      PASSTHROUGH
    };

    enum UnitToUpdateKindT
    {
      BASE = 0,
      DISPLAY
    };
    #endregion

    #region Events
    public event EventHandler<Progress.ChangeEventArgs> ProgressChangeEvent
    {
      add
      {
        lock (this) { _ProgressChangeEventProcessor.Event += value; }
      }
      remove
      {
        lock (this) { _ProgressChangeEventProcessor.Event -= value; }
      }
    }

    public event EventHandler<State.ChangeEventArgs> StateChangeEvent
    {
      add
      {
        lock (this) { _StateChangeEventProcessor.Event += value; }
      }
      remove
      {
        lock (this) { _StateChangeEventProcessor.Event -= value; }
      }
    }
    #endregion

    #region Public Methods
    //======================================================================//
    public FlashUpdater(IBaseCommService baseCommService,
                        string connectionString,
                        uint comPortNumber,
                        BaudRate baudRate,
                        double oscillatorFrequency,
                        string sfxPathname)
    //======================================================================//
    {
      if (!Tracer.UpdaterTraceEnabled)
        s_TraceSrc.Listeners.Clear();

      // Each updater takes the next event ID, so its trace lines can be told apart from those of
      // an earlier instance.
      s_EventId++;
      TraceInfo("FlashUpdater.FlashUpdater()");
      _IsDisposed = false;

      // These should not have been disposed otherwise an exception would have been thrown before we get here.
      _StateChangeEventProcessor = new State.ChangeEventProcessor(this);
      _ProgressChangeEventProcessor = new Progress.ChangeEventProcessor(this);
      // Progress and State need the processors built above; the processors pick up _State and
      // _Progress on first use.
      _Progress = new Progress(_ProgressChangeEventProcessor);
      _State = new State(_StateChangeEventProcessor, _Progress);

      // The uppercased string goes to _NanoLC.Connect, while the serial port below gets the string
      // as passed. A device path ("/dev/ttyUSB9") keeps its case.
      _ConnectionString = connectionString.StartsWith("/") ? connectionString : connectionString.ToUpper();
      _ComPortNumber = comPortNumber;
      _BaudRate = baudRate;
      _OscFreq = oscillatorFrequency;
      _SfxPathname = sfxPathname;
      ResetSfxRelatedMembers();

      TraceInfo("  Connection String    : \"" + _ConnectionString + "\"");
      TraceInfo("  COM Port Number      : " + _ComPortNumber);
      TraceInfo("  Baud Rate            : " + _BaudRate);
      TraceInfo("  Oscillator Frequency : " + _OscFreq);
      TraceInfo("  SFX Pathname         : " + _SfxPathname);

      _NanoLC = baseCommService.CreateComm(null, NanoDeviceTypes.nanoLC);

      _SerialPort = new SerialPort(connectionString);
      _SerialPort.Parity = Parity.None;
      _SerialPort.StopBits = StopBits.One;
      _SerialPort.DataBits = 8;
      _SerialPort.BaudRate = (int)baudRate;
      // ReadBytes relies on these timeouts. Each byte waits up to 500 ms, and the first timeout
      // ends the read.
      _SerialPort.ReadTimeout = 500;
      _SerialPort.WriteTimeout = 500;

      _NumberOfEraseIncrements = 0;
      _NumberOfWriteIncrements = 0;
      _NumberOfVerifyIncrements = 0;
      _bAllowCancelDuringErase = false;
      _Thread = null;
      Cancel = false;

      // Signalled while no update thread is running.
      _ThreadExitEvent = new ManualResetEvent(true);

      // Ends the CONSTRUCT stage, which queues a state event and leaves the bar alone.
      _State.EndStage();
    }

    //======================================================================//
    public void Dispose()
    //======================================================================//
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    //======================================================================//
    public bool BeginUpdate()
    //======================================================================//
    {
      // Calling into each Flash Magic library loads it. A missing library therefore throws
      // DllNotFoundException here, on the caller's thread, rather than inside the update thread.
      try
      {
        CheckIfFlashMagicBaseLibraryExists();
      }
      catch (DllNotFoundException exception)
      {
        TraceCritical("Flash Magic base library not found");
        throw exception;
      }

      try
      {
        CheckIfFlashMagicDisplayLibraryExists();
      }
      catch (DllNotFoundException exception)
      {
        TraceCritical("Flash Magic display library not found");
        throw exception;
      }

      lock (this)
      {
        if (null == _Thread)
        {
          // The exit event is unsignalled before the thread starts, so Wait and Dispose block
          // until Run sets it again.
          if (_ThreadExitEvent.Reset())
          {
            // Clears a cancel left from an earlier run before the worker reads it.
            Cancel = false;
            _SfxExtractLocation = null;
            _State.Reset();
            _Progress.Reset();
            _Thread = new Thread(Run);
            _Thread.Start();
            return true;
          }
          return false; //Unable to get thread start mutex.
        }

        TraceInfo("FlashUpdater already running");
        return false;
      }
    }

    //======================================================================//
    public bool CancelUpdate()
    //======================================================================//
    {
      // A cancel is armed only while a run is active. Returns whether a cancel had already been
      // requested.
      lock (this)
      {
        bool bOldCancel = Cancel;
        if (IsRunning) Cancel = true;

        return bOldCancel;
      }
    }

    public bool Cancel
    {
      get
      {
        lock (this)
        {
          return _bCancel;
        }
      }

      private set
      {
        lock (this)
        {
          _bCancel = value;
          // Setting Cancel also arms the one-shot trigger read by IsCancelTriggered, and clearing
          // it disarms both.
          _bCancelTriggered = value;
        }
      }
    }

    //======================================================================//
    public bool IsRunning
    //======================================================================//
    {
      get
      {
        lock (this)
        {
          return (null != _Thread);
        }
      }
    }

    //======================================================================//
    // Wait until all internal thread ending work is complete and the "Updating"
    // thread has exited.
    public void Wait(int millisecTimeout)
    //======================================================================//
    {
      // Returns after the timeout even if the run goes on; IsRunning tells the two cases apart.
      _ThreadExitEvent.WaitOne(millisecTimeout, false);
    }
    #endregion

    #region NanoFlashUpdater Class Local Methods

    //======================================================================//
    ~FlashUpdater()
    //======================================================================//
    {
      Dispose(false);
    }

    //======================================================================//
    //======================================================================//
    // HELPER METHODS
    //======================================================================//
    //======================================================================//
    //======================================================================//
    void Dispose(bool disposing)
    //======================================================================//
    {
      // Blocks without a timeout until no update thread runs, so the port and the comm object are
      // not released while Run uses them.
      TraceInfo("Start Disposing FlashUpdater");

      _ThreadExitEvent.WaitOne(); // Wait for the updater to exit thread before disposing.
      TraceInfo("Dispose Wait Check done - Updater not running.");

      lock (this)
      {
        if (!_IsDisposed)
        {
          if (disposing)
          {
            try
            {
              _NanoLC.Dispose();
            }
            catch (Exception e)
            {
              TraceError("Exception while disposing NanoLc: " + e.Message);
            }
            _NanoLC = null;

            try
            {
              _SerialPort.Dispose();
            }
            catch (Exception e)
            {
              TraceError("Exception while disposing Serial Port: " + e.Message);
            }
            _SerialPort = null;

            _ConnectionString = null;

            _State = null;
            _StateChangeEventProcessor = null;

            _Progress = null;
            _ProgressChangeEventProcessor = null;

            _ThreadExitEvent = null;
          }
        }
        _IsDisposed = true;
      }
      TraceInfo("End Disposing FlashUpdater");
    }

    //======================================================================//
    bool IsCancelTriggered()
    //======================================================================//
    {
      // Reads and clears the pending cancel in one step under the lock, so each cancel request is
      // seen by at most one check. A step that detects it must carry CANCELLED on by itself,
      // because every later check returns false until Cancel is set again.
      bool bIsCancelTriggered;

      lock (this)
      {
        bIsCancelTriggered = _bCancelTriggered;
        _bCancelTriggered = false;
      }

      return bIsCancelTriggered;
    }

    //======================================================================//
    bool DeviceHasDisplay
    //======================================================================//
    {
      get
      {
        return ((_State.DisplayRevision != null) && (_State.DisplayRevision.Equals("0.0") == false));
      }
    }

    //======================================================================//
    StatusT ProcessDisplayFile(bool bPassthroughConnectFailureIsWarning)
    //======================================================================//
    {
      // Runs a pass-through handshake with the base over the serial port. When an LCD file is set,
      // it then programs the display and uses a break to return the base to its bootloader.
      // Returns the stage status; the argument decides whether a handshake that never succeeds is
      // only a warning.
      _bAllowCancelDuringErase = false;

      // Passthrough to the base from the computer
      // This blocks code temporarily holds the base in bootload mode and timer is running.
      // File system is running.
      try
      {
        // The stage start and the CONNECTING state are reported as one batch.
        using (var stateBlocker = new ProcessorBlock(this))
        {
          _State.StartStage(StageT.PROGRAM_DISPLAY);

          // The mode is set before the state, because changing the mode resets a live connection
          // state to DISCONNECTED.
          _State.BaseConnectionMode = ConnectionModeT.PASSTHROUGH_CONNECTION;
          _State.BaseConnectionState = ConnectionStateT.CONNECTING;
        }

        _SerialPort.Open();

        try
        {
          // Each try writes "hello", waits, reads the reply and waits again, which takes about 1 s
          // plus any read timeouts. "imhere" counts as success. An echoed "hello" ends the loop as
          // WARNING_BASE_BOOTLOADER_STILL_RUNNING. Anything else retries, up to ten times.
          int nMaxRetries = 10;
          // Reserves 11 steps: this call takes one and the ten tries take the rest. The loop after
          // the handshake fills in tries skipped by an early exit, so the bar ends at the same
          // place however many tries ran.
          _Progress.IncrementAndIncreaseMaximum(nMaxRetries + 1); // The extras are for later work.
          StatusT tryStatus = StatusT.ERROR_CONNECT_FAILED;
          int nTryCount = 0;
          string strindText = "hello"; // echo back string
          string compareText = "imhere"; // must byte match exactly the string bootstate.c expects
          byte[] receiveBytes = new byte[compareText.Length];

          // Try the connection nMaxRetries times
          while ((tryStatus != StatusT.SUCCESS) && (tryStatus != StatusT.WARNING_BASE_BOOTLOADER_STILL_RUNNING)
                 && (nTryCount < nMaxRetries))
          {
            // Stale bytes from an earlier try would shift the reply and break the exact
            // comparison.
            _SerialPort.DiscardInBuffer();
            _SerialPort.Write(strindText); // displayHere.

            // wait for power on and mcu startup
            Thread.Sleep(500);

            if (IsCancelTriggered())
            {
              tryStatus = StatusT.CANCELLED;
              break;
            }

            try
            {
              // Asks for six bytes, the length of "imhere". A five-byte echo of "hello" ends with
              // a read timeout on the sixth byte and still compares equal below.
              int bytesRead = ReadBytes(_SerialPort, receiveBytes, 0, compareText.Length);

              // Convert into text.
              ASCIIEncoding enc = new ASCIIEncoding();
              string readText = enc.GetString(receiveBytes, 0, bytesRead);

              // Compare the amount read into buffer
              if (compareText.CompareTo(readText) == 0)
              {
                tryStatus = StatusT.SUCCESS;
              }
              else if (strindText.CompareTo(readText) == 0)
              {
                tryStatus = StatusT.WARNING_BASE_BOOTLOADER_STILL_RUNNING;
              }
              else
              {
                if (IsCancelTriggered())
                {
                  tryStatus = StatusT.CANCELLED;
                  break;
                }
                else
                  Array.Clear(receiveBytes, 0, receiveBytes.Length);
              }
            }
            catch (Exception e)
            {
              TraceError("Exception while reading serial port from passthrough: " + e.Message);
            }
            // give half a second before retry
            Thread.Sleep(500);

            if (IsCancelTriggered())
            {
              tryStatus = StatusT.CANCELLED;
              break;
            }
            nTryCount++;

            _Progress.Increment();
          }

          while (nTryCount < nMaxRetries) // This adjusts the progress sbar
          {
            _Progress.Increment();
            nTryCount++;
          }

          if (StatusT.SUCCESS == tryStatus)
          {
            using (var stateBlocker = new ProcessorBlock(this))
            {
              _State.BaseConnectionState = ConnectionStateT.CONNECTED;
              _State.BootLoaderMode = BootloaderModeT.NOT_IN_BOOTLOADER_MODE;
            }

            _State.BaseConnectionState = ConnectionStateT.DISCONNECTING;
            _SerialPort.Close();
            _State.BaseConnectionState = ConnectionStateT.DISCONNECTED; // it has to be in the idle/BL mode by this point

            // PROGRAM_DISPLAY
            if (_LcdFullFilename != null)
            {
              tryStatus = UpdateDisplayUnit(); // CONNECT (Flash Magic) TO DISPLAY AND REGULAR BASE IN BootLoad Mode
            }

            // See if in bootloader mode - it may have been left in this mode by the digtype bootloader because it may be expecting to receive
            // more information because we have not technically completed the program process to the display (ie: completing request to switch
            // back to bootloader mode). Note that since we had to hae gone thru a full erase and program on the base display unit, the active unit
            // may be in a bootloader or application mode.  Since this routine is being called, we switched from an application to a bootloader.  The current
            // mode has yet to be determined.

            // Return to stable mode.
            // Assumption: When we get here, we will have the DISPLAY in APPLI MODE and if the host is still in bootload mode passthrough will work
            using (var stateBlocker = new ProcessorBlock(this))
            {
              _State.BaseConnectionMode = ConnectionModeT.PASSTHROUGH_CONNECTION;
              _State.BaseConnectionState = ConnectionStateT.CONNECTING;
            }

            _SerialPort.Open();

            _State.BaseConnectionState = ConnectionStateT.CONNECTED;

            // give a half of second before taking the base out of Bootload mode
            Thread.Sleep(500);

            // ASSUMPTION: We have written to the DISPLAY fully and expect that raising the breaks is sufficient to put the base in Bootload mode (not doubt hte host is still in bootloader mode).
            _SerialPort.BreakState = true;

            // give a half of second before taking the base out of Bootload mode
            Thread.Sleep(500);

            // Unlock all
            _SerialPort.BreakState = false;
            
            // The following is to give time to the nano to reset and recover - ie: to branch to the application.
            int nNumStepsMinus1 = 7; // Reduce by 1 because one step is taken at the bottom of the show - the % complete seems to accumulate.
            _Progress.IncrementAndIncreaseMaximum(nNumStepsMinus1 + 1);   // Add one fo rthe step down below
            int iStep = 0;
            for (; iStep < nNumStepsMinus1; iStep++)
            {
              Thread.Sleep(500);
              // The first wait is never cancelled. From the second wait on, a cancel or a
              // CANCELLED display result stops early, and the loop below makes up the skipped
              // steps.
              if (iStep > 0)
              {
                if ((tryStatus == StatusT.CANCELLED) || (IsCancelTriggered()))
                {
                  tryStatus = StatusT.CANCELLED;
                  break;
                }
              }
              _Progress.Increment();
            }

            while (iStep < nNumStepsMinus1) // This adjusts the progress bar
            {
              _Progress.Increment();
              iStep++;
            }

            using (var stateBlocker = new ProcessorBlock(this))
            {
              _State.UpdateStageStatus(tryStatus);
              // After the break sequence the base is reported as idle in its bootloader.
              // ProcessBaseFile then skips the application connection.
              _State.BootLoaderMode = BootloaderModeT.IDLE_ENTERED_BOOTLOADER_MODE;
              _State.BaseConnectionState = ConnectionStateT.DISCONNECTING;
            }

            _SerialPort.Close();
            _State.BaseConnectionState = ConnectionStateT.DISCONNECTED;
          }
          else
          {
            using (var stateBlocker = new ProcessorBlock(this))
            {
              if (tryStatus == StatusT.ERROR_CONNECT_FAILED)
              {
                // When the caller passes true, a handshake that never succeeded is only a warning,
                // so Run falls back to programming the base application.
                if (bPassthroughConnectFailureIsWarning)
                  tryStatus = StatusT.WARNING_NO_PASSTHROUGH_CONNECTION;
              }

              _State.UpdateStageStatus(tryStatus);
              // Only the still-running warning leaves the base reported as idle in its bootloader.
              // Run repeats the power-reset wait for that status.
              _State.BootLoaderMode = (tryStatus != StatusT.WARNING_BASE_BOOTLOADER_STILL_RUNNING) ?
                BootloaderModeT.NOT_IN_BOOTLOADER_MODE : BootloaderModeT.IDLE_ENTERED_BOOTLOADER_MODE;
              _SerialPort.Close();
              _State.BaseConnectionState = ConnectionStateT.DISCONNECTED;
            }
          }
        }
        catch (Exception e)
        {
          // The connection state at the time of the exception shows which step threw: CONNECTING
          // during the handshake, CONNECTED during the break sequence, DISCONNECTING while the
          // port closes.
          switch (_State.BaseConnectionState)
          {
            case ConnectionStateT.CONNECTING:
              using (var stateBlocker = new ProcessorBlock(this))
              {
                if (_SerialPort.IsOpen)
                {
                  // this means the the while loop above may failed before to connect to the base
                  if (_State.StageStatus == StatusT.SUCCESS)
                  {
                    TraceException("Passthrough connection exception in ProcessDisplayFile", e, TraceError);
                    _State.UpdateStageStatus(StatusT.ERROR_CONNECT_FAILED);
                  }
                  else
                  {
                    TraceException("Port close exception while connecting", e, TraceError);
                  }
                  _SerialPort.Close();
                }
                else
                {
                  _State.UpdateStageStatus(StatusT.ERROR_OTHER_FAILURE);
                }
                _State.BaseConnectionState = ConnectionStateT.DISCONNECTED;
              }
              break;

            case ConnectionStateT.CONNECTED:
              TraceException("Error setting breaks in ProcessDisplayFile", e, TraceError);
              // Can't receieve resoness from base some other error causes this exception
              using (var stateBlocker = new ProcessorBlock(this))
              {
                _State.UpdateStageStatus(StatusT.ERROR_OTHER_FAILURE);
                _State.BaseConnectionState = ConnectionStateT.DISCONNECTING;
              }
              _SerialPort.Close();
              _State.BaseConnectionState = ConnectionStateT.DISCONNECTED;
              break;

            case ConnectionStateT.DISCONNECTING:
              TraceException("Passthrough disconnection exception in ProcessDisplayFile", e, TraceWarning);
              using (var stateBlocker = new ProcessorBlock(this))
              {
                StatusT currStatus = _State.StageStatus;
                // A disconnect failure after the break sequence keeps the stage status, because
                // IDLE_ENTERED_BOOTLOADER_MODE was set first. A failure before it becomes
                // ERROR_OTHER_FAILURE.
                if (_State.BootLoaderMode != BootloaderModeT.IDLE_ENTERED_BOOTLOADER_MODE)
                  currStatus = StatusT.ERROR_OTHER_FAILURE;

                _State.BaseConnectionState = ConnectionStateT.DISCONNECTION_FAILED;
                _State.UpdateStageStatus(currStatus);
              }
              break;

            default:
              _State.UpdateStageStatus(StatusT.ERROR_OTHER_FAILURE);
              TraceException("Unexpected _State.BaseConnectionState during unexpected exception - " +
                             _State.BaseConnectionState, e, TraceError);
              break;
          }
        }
      }
      catch (Exception e)
      {
        // If the first Open throws, the state is still CONNECTING and the failure is reported as
        // ERROR_CONNECT_FAILED.
        switch (_State.BaseConnectionState)
        {
          case ConnectionStateT.CONNECTING:
            TraceException("Base connection exception in ProcessDisplayFile", e, TraceError);
            using (var stateBlocker = new ProcessorBlock(this))
            {
              _State.UpdateStageStatus(StatusT.ERROR_CONNECT_FAILED);
              _State.BaseConnectionState = ConnectionStateT.DISCONNECTED;
            }
            break;

          case ConnectionStateT.DISCONNECTING:
            TraceException("Base disconnection exception in ProcessDisplayFile", e, TraceWarning);
            _State.BaseConnectionState = ConnectionStateT.DISCONNECTION_FAILED;
            break;

          case ConnectionStateT.CONNECTED:
          default:
            _State.UpdateStageStatus(StatusT.ERROR_OTHER_FAILURE);
            TraceException("Unexpected _State.BaseConnectionState during unexpected exception - " +
                           _State.BaseConnectionState, e, TraceError);
            break;
        }
      }
      finally
      {
        TraceInfo("Base bootloader connection: " +
          (_State.BaseConnectionState == ConnectionStateT.DISCONNECTION_FAILED
          ? "disconnection failed" : "disconnected"));
        _State.EndStage();
      }

      return _State.StageStatus;
    }

    //======================================================================//
    StatusT UpdateDisplayUnit()
    //======================================================================//
    {
      // Programs the display through a Flash Magic bootloader connection: erase, then write if the
      // erase succeeded, then verify if the write succeeded. Returns the stage status, which those
      // steps update themselves.
      try
      {
        TraceInfo("Display bootloader connection: connecting");
        using (var stateBlocker = new ProcessorBlock(this))
        {
          _State.DisplayConnectionMode = ConnectionModeT.BOOTLOADER_CONNECTION;
          _State.DisplayConnectionState = ConnectionStateT.CONNECTING;
        }

        using (var displayConnection = new BootloaderDisplayConnection(_ComPortNumber, _BaudRate, _OscFreq))
        {
          try
          {
            TraceInfo("Display bootloader connection: success");
            using (var stateBlocker = new ProcessorBlock(this))
            {
              _State.DisplayConnectionState = ConnectionStateT.CONNECTED;
              _State.BootLoaderMode = BootloaderModeT.IDLE_ENTERED_BOOTLOADER_MODE;
            }

            // ASSUMPTION - we have just pushed the breaks for longer than the display timeout
            if (StatusT.SUCCESS == EraseFw(FlashMagic.Display, _LcdFullFilename))
            {
              if (StatusT.SUCCESS == WriteFw(FlashMagic.Display, _LcdFullFilename))
              {
                VerifyFw(FlashMagic.Display, _LcdFullFilename);
              }
            }
          }
          catch (Exception e)
          {
            TraceException("Exception in UpdateDisplayUnit after display connection made", e, TraceError);
            using (var stateBlocker = new ProcessorBlock(this))
            {
              _State.UpdateStageStatus(StatusT.ERROR_OTHER_FAILURE);
              _State.BootLoaderMode = BootloaderModeT.IDLE_OPERATION_INTERRUPTED;
            }
          }
          finally
          {
            TraceInfo("Display bootloader connection: disconnecting");
            _State.DisplayConnectionState = ConnectionStateT.DISCONNECTING;
          }
        }
        _State.DisplayConnectionState = ConnectionStateT.DISCONNECTED;
      }
      catch (Exception e)
      {
        // Reached for exceptions outside the inner catch. CONNECTING means the connection
        // constructor threw, and DISCONNECTING means its Dispose threw.
        switch (_State.DisplayConnectionState)
        {
          case ConnectionStateT.CONNECTING:
            TraceException("Display connection exception in UpdateDisplayUnit", e, TraceError);
            using (var stateBlocker = new ProcessorBlock(this))
            {
              _State.UpdateStageStatus(StatusT.ERROR_CONNECT_FAILED);
              _State.DisplayConnectionState = ConnectionStateT.DISCONNECTED;
              _State.BootLoaderMode = BootloaderModeT.NOT_IN_BOOTLOADER_MODE;
            }
            break;

          case ConnectionStateT.DISCONNECTING:
            TraceException("Display disconnection exception in UpdateDisplayUnit", e, TraceWarning);
            _State.DisplayConnectionState = ConnectionStateT.DISCONNECTION_FAILED;
            break;

          case ConnectionStateT.CONNECTED:
          default:
            _State.UpdateStageStatus(StatusT.ERROR_OTHER_FAILURE);
            TraceException("Unexpected _State.DisplayConnectionState during unexpected exception - " +
                             _State.DisplayConnectionState, e, TraceError);
            break;
        }
      }
      finally
      {
        TraceInfo("Display bootloader connection: " +
         (_State.DisplayConnectionState == ConnectionStateT.DISCONNECTION_FAILED
          ? "disconnection failed" : "disconnected"));
      }

      return _State.StageStatus;
    }

    //======================================================================//
    StatusT CheckBaseBootloaderIsNotRunning()
    //======================================================================//
    {
      // Tries a direct bootloader connection to the base. Failing to connect is the expected
      // outcome and leaves SUCCESS. Connecting means the base is already in its bootloader and
      // gives WARNING_BASE_BOOTLOADER_STILL_RUNNING, or CANCELLED if a cancel is pending.
      StatusT stageStatus = StatusT.SUCCESS;

      // Step 1: Attempt Bootload Connection
      using (var stateBlocker = new ProcessorBlock(this))
      {
        TraceInfo("Check if already in bootload mode : starting");

        _State.StartStage(StageT.CHECK_IF_BOOTLOADER_NOT_ALREADY_RUNNING);

        _State.BaseConnectionMode = ConnectionModeT.BOOTLOADER_CONNECTION;
        _State.BaseConnectionState = ConnectionStateT.CONNECTING;
      }

      try
      {
        var bootloaderBaseConnection = new BootloaderBaseConnection(_ComPortNumber, _BaudRate, _OscFreq);
        TraceInfo("Base bootloader connection: success");

        using (var stateBlocker = new ProcessorBlock(this))
        {
          _State.BaseConnectionState = ConnectionStateT.CONNECTED;
          _State.BootLoaderMode = BootloaderModeT.IDLE_ENTERED_BOOTLOADER_MODE;
          _Progress.IncrementAndIncreaseMaximum(2);
          stageStatus = IsCancelTriggered() ? StatusT.CANCELLED : StatusT.WARNING_BASE_BOOTLOADER_STILL_RUNNING;
          _State.UpdateStageStatus(stageStatus);
        }
        TraceInfo("Base bootloader connection: disconnecting");
        using (var stateBlocker = new ProcessorBlock(this))
        {
          _Progress.Increment();
          _State.BaseConnectionState = ConnectionStateT.DISCONNECTING;
        }

        // Disposed outside a using block so the DISCONNECTING state is set first, and a throw from
        // Dispose is reported as DISCONNECTION_FAILED.
        bootloaderBaseConnection.Dispose();

        using (var stateBlocker = new ProcessorBlock(this))
        {
          _Progress.IncrementAndIncreaseMaximum(1);
          _State.BaseConnectionState = ConnectionStateT.DISCONNECTED;
        }
      }
      catch (Exception e)
      {
        using (var stateBlocker = new ProcessorBlock(this))
        {
          _Progress.IncrementAndIncreaseMaximum(1);
          // CONNECTING here is the normal case of no running bootloader and is not recorded as a
          // failure.
          switch (_State.BaseConnectionState)
          {
            case ConnectionStateT.CONNECTING:
              TraceException("Base connection exception while checking if base bootloader already running", e, TraceError);
              using (var stateBlocker2 = new ProcessorBlock(this))
              {
                _State.BaseConnectionState = ConnectionStateT.DISCONNECTED;
                _State.BootLoaderMode = BootloaderModeT.NOT_IN_BOOTLOADER_MODE;
              }
              break;
            case ConnectionStateT.DISCONNECTING:
              TraceException("Base disconnection exception while checking if base bootloader already running", e, TraceWarning);
              _State.BaseConnectionState = ConnectionStateT.DISCONNECTION_FAILED;
              break;
            case ConnectionStateT.CONNECTED:
            default:
              _State.UpdateStageStatus(StatusT.ERROR_OTHER_FAILURE);
              TraceException("Unexpected _State.BaseConnectionState during unexpected exception - " +
                              _State.BaseConnectionState, e, TraceError);
              break;
          }
        }
      }
      finally
      {
        TraceInfo("Base bootloader connection: " +
                (_State.BaseConnectionState == ConnectionStateT.DISCONNECTION_FAILED
                ? "disconnection failed" : "disconnected"));
      }

      _State.EndStage();
      return stageStatus;
    }

    //======================================================================//
    void SelectBaseDebugMode(bool enable)
    //======================================================================//
    {
      // Flash Magic reports success as result 1, and any other code throws. The command file is
      // kept in the application preferences folder.
      int iMode = (enable) ? FlashMagic.FM_DEBUG_MODE_ON : FlashMagic.FM_DEBUG_MODE_OFF;
      string commandFile = Path.Combine(App.PreferencesPath, "flashupdatebase.fmd");
      IntPtr retPtr = FlashMagic.Base.SelectDebugMode(iMode, commandFile);
      FlashMagic.Result res = (FlashMagic.Result)Marshal.PtrToStructure(retPtr, typeof(FlashMagic.Result));

      if (1 != res.result)
      {
        throw new Exception("select_debug_mode error code: " + res.result.ToString());
      }
    }

    //======================================================================//
    void SelectDisplayDebugMode(bool enable)
    //======================================================================//
    {
      int iMode = (enable) ? FlashMagic.FM_DEBUG_MODE_ON : FlashMagic.FM_DEBUG_MODE_OFF;
      string commandFile = Path.Combine(App.PreferencesPath, "flashupdatedisplay.fmd");
      IntPtr retPtr = FlashMagic.Display.SelectDebugMode(iMode, commandFile);
      FlashMagic.Result res = (FlashMagic.Result)Marshal.PtrToStructure(retPtr, typeof(FlashMagic.Result));

      if (1 != res.result)
      {
        throw new Exception("select_debug_mode error code: " + res.result.ToString());
      }
    }

    //======================================================================//
    void Run()
    //======================================================================//
    {
      // Runs on the worker thread started by BeginUpdate. The order is: check for a running base
      // bootloader, read the device configuration, extract the package, optionally program the
      // display through the pass-through firmware, then program the base application. Cleanup
      // always runs at the end.
      TraceStart("FlashUpdater");
      // A normal handle keeps this instance reachable and converts to the IntPtr passed to Flash
      // Magic as callbackparam. The static callbacks turn it back into the instance. It is freed
      // in the cleanup stage, so callbacks are only valid between Alloc and Free.
      _Gch = GCHandle.Alloc(this);

      _NumberOfEraseIncrements = 0;
      _NumberOfWriteIncrements = 0;
      _NumberOfVerifyIncrements = 0;
      _bAllowCancelDuringErase = false;

      // Ends the INITIALIZE stage set by State.Reset, which moves the bar one step.
      _State.EndStage();

      // Get into boot mode or fail out here.
      StatusT runStatus = StatusT.SUCCESS;
      // Failing to connect to the base bootloader is the normal case and returns SUCCESS. A base
      // already in its bootloader returns the warning handled next.
      StatusT bootLoadStatus = CheckBaseBootloaderIsNotRunning();

      // On this path the configuration is not read. After the client agrees, only the base file is
      // extracted, without validation, and then programmed.
      if (StatusT.WARNING_BASE_BOOTLOADER_STILL_RUNNING == bootLoadStatus)
      {
        _State.StartStage(StageT.WAIT_FOR_INPUT_BOOTLOADER_ALREADY_RUNNING);
        State.ChangeEventArgs changeEventArgs = _StateChangeEventProcessor.LastEventArgs;
        // The answer is taken from IsNoOrCancel on the last state event args. A handler that set
        // it to true stops the update.
        bool bContinue = !changeEventArgs.IsNoOrCancel;
        _State.EndStage();

        if (bContinue)
        {
          runStatus = ProcessSfx(false, false);
          if (StatusT.SUCCESS == runStatus)
          {
            UpdateProgressMax(_BaseFullFilename); // DISPLAY and PASSTHROUGH do not apply
            runStatus = ProcessBaseFile(BaseProcessingKindT.APPLICATION);
          }
        }
      }
      else if (bootLoadStatus != StatusT.CANCELLED)
      {
        bool bUpdatedOk = false;

        runStatus = GetDeviceConfiguration(); // Determines if base has display.

        if (runStatus == StatusT.SUCCESS)
        {
          // The package is checked against the revisions and hardware IDs just read. Display files
          // are looked up only for a device with a display.
          runStatus = ProcessSfx(DeviceHasDisplay, true);

          if (StatusT.SUCCESS == runStatus)
          {
            // devices has display?
            bool bDisplayUpdatedOk = false;

            UpdateProgressMax(_BaseFullFilename);

            if (DeviceHasDisplay)
            {
              if (_LcdFullFilename != null)
              {
                // The display goes through the pass-through firmware. The base is first programmed
                // with it, then the user power-cycles the device, and then the display is
                // programmed over the pass-through link.
                bDisplayUpdatedOk = CheckRevisionAndQueryUser(UnitToUpdateKindT.DISPLAY);
                if (bDisplayUpdatedOk)
                {
                  // The progress maximum grows for the pass-through and LCD images before either
                  // is programmed, so the bar does not have to jump back later.
                  UpdateProgressMax(_PassThroughFullFilename);
                  UpdateProgressMax(_LcdFullFilename);

                  // display update via passthrough must be started at this point

                  runStatus = ProcessBaseFile(BaseProcessingKindT.PASSTHROUGH); // if need power up reset, our base might be hard reset inside by this point

                  switch (runStatus)
                  {
                    case StatusT.CANCELLED:
                      // skip base update because just cancel.user cancel the whole sending LCD through UART
                      break;

                    case StatusT.SUCCESS:
                      // Repeats the power-reset wait while the handshake keeps seeing the base
                      // bootloader still running.
                      do
                      {
                        // Wait for user to do the power reset
                        _State.StartStage(StageT.WAIT_FOR_PASSTHROUGH_POWER_RESET);
                        if (IsCancelTriggered())
                        {
                          runStatus = StatusT.CANCELLED;
                          using (var stateBlocker = new ProcessorBlock(this))
                          {
                            _State.UpdateStageStatus(runStatus);
                            _State.EndStage();
                          }
                          // skip base update because just cancel.user cancel the whole sending LCD through UART
                        }
                        else
                        {
                          _State.EndStage();

                          // Then try to bring the base back in bootloader mode and let the upme resumes its work
                          // Starting 8 seconds after upme wakes up, the base will restart in bootload mode
                          // After three seconds, the host can now start trying to connect again to resume bootloader upate.
                          runStatus = StatusT.SUCCESS;

                          // PortInUseException => need to wait while "HELLO" special text will be sent to base bootloader through passthrough UART
                          for (int idx = 0; idx < 8; idx++)
                          {
                            // Eight of these waits give 8 × 500 ms = 4 s before the handshake,
                            // ending early on cancel.
                            Thread.Sleep(500); // This is expected to be sufficient. Note that the first thread.sleep will occur during the proceeding do/while flip

                            if (IsCancelTriggered())
                            {
                              // The IsCancelTriggered call above consumed the request, so Cancel
                              // is set again to re-arm the trigger. ProcessDisplayFile then sees
                              // the cancel at its first check instead of running a full handshake.
                              Cancel = true;
                              break;
                            }
                          }

                          runStatus = ProcessDisplayFile(false);
                        }
                      }
                      while (runStatus == StatusT.WARNING_BASE_BOOTLOADER_STILL_RUNNING); // Process display file is hung up waiting for the device to
                      // start transmitting "hello" messages.                      
                      break;
                  }
                }
              }
            }

            // A display that was updated carries the base update along without another prompt.
            // Otherwise the user is asked about the base on its own.
            if (!State.IsError(runStatus) && (StatusT.CANCELLED != runStatus))
            {
              if (bDisplayUpdatedOk)
              {
                bUpdatedOk = true;
              }
              else
              {
                // Only update the base if the display was not updated. The
                // assumption here is that the user would prefer to update both
                // the display and the base SFX files together.
                bUpdatedOk = CheckRevisionAndQueryUser(UnitToUpdateKindT.BASE);
              }

              if (bUpdatedOk)
              {
                runStatus = ProcessBaseFile(BaseProcessingKindT.APPLICATION);
              }
            }
          }
        }
        else if (StatusT.CANCELLED != runStatus)
        {
          // Without a configuration the package is extracted unvalidated and without display
          // files. With the LCD name null, ProcessDisplayFile runs only the handshake and the
          // break sequence. It is passed true so that a failed handshake is just a warning.
          runStatus = ProcessSfx(false, false);

          if (StatusT.SUCCESS == runStatus)
          {
            _LcdFullFilename = null;
            _PassThroughFullFilename = null;

            TraceInfo("Get device config failed -- trying passthrough connection");
            UpdateProgressMax(_BaseFullFilename); // Is not Display/LCD or Pass.
            runStatus = ProcessDisplayFile(true);

            if (StatusT.CANCELLED != runStatus)
            {
              if (StatusT.WARNING_NO_PASSTHROUGH_CONNECTION == runStatus) 
              {
                TraceWarning("Get device config and passthrough connection failed.");
                runStatus = ProcessBaseFile(BaseProcessingKindT.APPLICATION);
              }
              else if (State.IsError(runStatus))
              {
                TraceWarning("Get device config and display connection failed.");

                // In this branch the base is idle in its bootloader only when the break sequence
                // ran. In that case the user is asked before the base is programmed.
                if (_State.BootLoaderMode == BootloaderModeT.IDLE_ENTERED_BOOTLOADER_MODE)
                {
                  // Only update the base if the display was not updated. The
                  // assumption here is that the user would prefer to update both
                  // the display and the base SFX files together.
                  bUpdatedOk = CheckRevisionAndQueryUser(UnitToUpdateKindT.BASE);
                  if (bUpdatedOk)
                  {
                    runStatus = ProcessBaseFile(BaseProcessingKindT.APPLICATION);
                  }
                }
                else
                {
                  TraceWarning("Failed to put base back into bootload mode from pass-through.");
                  runStatus = ProcessBaseFile(BaseProcessingKindT.APPLICATION);
                }
              }
              else // SUCCESS
              {
                runStatus = ProcessBaseFile(BaseProcessingKindT.APPLICATION);
              }
            }
          }
        }
      }

      // Cleanup runs on every path, including cancel and error.
      _State.StartStage(StageT.CLEANUP);
      CleanupSfx();
      _Gch.Free();

      lock (_Thread)
      {
        // _Thread is cleared before the exit event is set, so a caller woken by Wait sees
        // IsRunning as false and can call BeginUpdate again.
        _Thread = null;
      }
      // _State is copied first because Dispose, released by the exit event, may clear the field
      // before EndStage runs. EndStage on the cleanup stage fills the bar.
      State state = _State;
      _ThreadExitEvent.Set();
      state.EndStage();
      TraceInfo("FlashUpdater Update End");
    }

    //======================================================================//
    bool CheckRevisionAndQueryUser(UnitToUpdateKindT updateKind)
    //======================================================================//
    {
      // No prompt is shown when the package revision is newer than a known device revision. An
      // older, equal or unknown device revision asks the client. Example: file 2.07 against device
      // 2.05 updates without asking. The file revision must not be null; ProcessSfx sets it.
      bool bUpdating = (((UnitToUpdateKindT.BASE == updateKind) ?
          _State._BaseFileRevision.CompareTo(_State._BaseRevision) > 0 && _State._BaseRevision != null :
          _State._DisplayFileRevision.CompareTo(_State._DisplayRevision) > 0 && _State._DisplayRevision != null));

      if (!bUpdating)
      {
        // Prompt to upgrade a newer version or to abort
        _State.StartStage((UnitToUpdateKindT.BASE == updateKind) ?
          StageT.WAIT_FOR_INPUT_QUERY_IF_UPDATE_BASE : StageT.WAIT_FOR_INPUT_QUERY_IF_UPDATE_DISPLAY);

        State.ChangeEventArgs changeEventArgs = _StateChangeEventProcessor.LastEventArgs;
        bUpdating = !changeEventArgs.IsNoOrCancel;

        _State.EndStage();
      }
      return bUpdating;
    }

    //======================================================================//
    void UpdateProgressMax(string fullFilename)
    //======================================================================//
    {
      // Adds the three pass estimates plus one and takes one step at once. The 100,000-byte
      // example adds 386.
      int nNumSteps = GetNumberOfProgressSteps(fullFilename);
      _Progress.IncrementAndIncreaseMaximum(nNumSteps + 1);
    }

    //======================================================================//
    int GetFwDownloadFileSize(string fullFilename)
    //======================================================================//
    {
      // Scales the file length by about 0.3468 to estimate the bytes downloaded. A null or empty
      // name counts as 0. Example: a 100,000-byte file gives 34,681.
      long lFileSize = 0;
      if (!string.IsNullOrEmpty(fullFilename))
      {
        FileInfo fileInfo = new FileInfo(fullFilename);
        lFileSize = fileInfo.Length;
      }

      // .346 ratio was found by process monitoring the a job with the number of step lower then 50
      int fileSize = (int)(lFileSize * .34681977857);
      return fileSize;
    }

    //======================================================================//
    int GetNumberOfProgressSteps(string fullFilename)
    //======================================================================//
    {
      // This is used to set up the progress bar.
      // The Erase is the first and longest step in the overall process. It has been measured (minimally) to range from 333ms - 379ms.
      return (GetNumberOfEraseProgressSteps(fullFilename)
            + GetNumberOfWriteProgressSteps(fullFilename)
            + GetNumberOfVerifyProgressSteps(fullFilename));
    }

    //======================================================================//
    int GetNumberOfWriteProgressSteps(string fullFilename)
    //======================================================================//
    {
      // Steps are the bytes divided by 1024, rounded down, plus 2. Example: 34,681 bytes gives 33
      // + 2 = 35 write steps.
      int nFileSize = GetFwDownloadFileSize(fullFilename);

      int nSize = ((int)(((double)nFileSize) / ((double)s_NumberOfBytesPerWrite)) + 1 // The +1 to count remainder
                                                                                      + 1); // + 1 so the max is not reached.
      return nSize;
    }

    //======================================================================//
    int GetNumberOfVerifyProgressSteps(string fullFilename)
    //======================================================================//
    {
      // At 100 bytes per step, 34,681 bytes gives 346 + 2 = 348 verify steps. An empty name still
      // gives 2.
      int nFileSize = GetFwDownloadFileSize(fullFilename);

      int nSize = ((int)(((double)nFileSize) / ((double)s_NumberOfBytesPerVerify)) + 1 // The +1 to count remainder
                                                                                       + 1); // + 1 so the max is not reached.

      return nSize;
    }

    //======================================================================//
    int GetNumberOfEraseProgressSteps(string fullFilename)
    //======================================================================//
    {
      // At 51,000 bytes per step, 34,681 bytes gives 0 + 2 = 2 erase steps. With the write and
      // verify counts that is 385 in all for the example file.
      int nFileSize = GetFwDownloadFileSize(fullFilename);

      int nSize = ((int)(((double)nFileSize) / ((double)s_NumberOfBytesPerErase)) + 1 // The +1 to count remainder
                                                                                      + 1); // + 1 so the max is not reached.

      return nSize;
    }

    //======================================================================//
    StatusT GetDeviceConfiguration()
    //======================================================================//
    {
      // Connects to the base application to read revisions and base ID. Failures here are
      // warnings, not errors, so Run can fall back to the pass-through path. Only an exception in
      // an unexpected state gives ERROR_OTHER_FAILURE.
      ProcessorBlock failedConnectionBlock = null; // Holds back change events after a failed connection until the state is settled.

      // Determines the following and sets the class properties accordingly:
      //  DISPLAY REVISION
      //  BASE REVISION
      try
      {
        // Initialize
        _State._DisplayRevision = null;
        _State.BaseRevision = null;
        _State.BaseId = 0;

        using (var stateBlocker = new ProcessorBlock(this))
        {
          TraceInfo("Get device configuration: starting");
          _State.StartStage(StageT.GET_DEVICE_CONFIG);

          // Step 1: Attempt Application Connection
          TraceInfo("Base application connection: starting");
          _State.BaseConnectionMode = ConnectionModeT.APPLICATION_CONNECTION;
          _State.BaseConnectionState = ConnectionStateT.CONNECTING;
        }

        if (IsCancelTriggered())
        {
          _State.UpdateStageStatus(StatusT.CANCELLED);
        }
        else
        {
          if (_NanoLC.Connect(_ConnectionString))
          {
            try
            {
              TraceInfo("Base application connection: success");

              using (var stateBlocker = new ProcessorBlock(this))
              {
                _Progress.IncrementAndIncreaseMaximum(2);
                _State.BaseConnectionState = ConnectionStateT.CONNECTED;
              }

              if (IsCancelTriggered())
              {
                _State.UpdateStageStatus(StatusT.CANCELLED);
              }
              else
              {
                TraceInfo("Reading device configuration: starting");
                using (var stateBlocker = new ProcessorBlock(this))
                {
                  // Step 2: Retrieve info from base board
                  if ((true == _NanoLC.QueryRevision()) && (true == _NanoLC.QueryConfig()))
                  {
                    _Progress.IncrementAndIncreaseMaximum(1);

                    TraceInfo("Reading device configuration: success");


                    // Revisions
                    if ((_NanoLC.Revision.BaseFW_MajorRev != 0) || (_NanoLC.Revision.BaseFW_MinorRev != 0))
                    {
                      _State.BaseRevision = new Revision((uint)_NanoLC.Revision.BaseFW_MajorRev, (uint)_NanoLC.Revision.BaseFW_MinorRev);
                      TraceInfo("Base revision = " + _State.BaseRevision);
                    }

                    if ((_NanoLC.Revision.DisplayFW_MajorRev != 0) || (_NanoLC.Revision.DisplayFW_MinorRev != 0))
                    {
                      _State.DisplayRevision = new Revision((uint)_NanoLC.Revision.DisplayFW_MajorRev, (uint)_NanoLC.Revision.DisplayFW_MinorRev);
                      if (DeviceHasDisplay)
                      {
                        TraceInfo("Display revision = " + _State.DisplayRevision);
                      }
                      else
                      {
                        TraceInfo("No display detected");
                      }
                    }

                    // Base ID
                    if ((_NanoLC.Configuration.BaseID != 0))
                    {
                      _State.BaseId = _NanoLC.Configuration.BaseID;
                      TraceInfo("Base ID = " + _State.BaseId);
                    }
                  }
                  else
                  {
                    TraceWarning("Reading device configuration: failed");
                    _Progress.IncrementAndIncreaseMaximum(1);
                    _State.UpdateStageStatus(StatusT.WARNING_GET_DEVICE_CONFIG_FAILED);
                  }
                }
              }
            }
            catch (Exception e)
            {
              TraceException("Exception in GetDeviceConfiguration after base connection made", e, TraceWarning);
              _State.UpdateStageStatus(StatusT.WARNING_GET_DEVICE_CONFIG_FAILED);
            }
            finally
            {
              TraceInfo("Base application connection: disconnecting");

              _Progress.Increment();
              _State.BaseConnectionState = ConnectionStateT.DISCONNECTING;

              _NanoLC.Disconnect();
            }
          }
          else
          {
            TraceWarning("Base application connection: failed");
            // Held until the DISCONNECTED state below is set, so the warning and the disconnect
            // are reported in one batch.
            failedConnectionBlock = new ProcessorBlock(this);
            _State.UpdateStageStatus(StatusT.WARNING_GET_DEVICE_CONFIG_FAILED);
          }
        }

        using (var stateBlocker = new ProcessorBlock(this))
        {
          _Progress.IncrementAndIncreaseMaximum(1);
          _State.BaseConnectionState = ConnectionStateT.DISCONNECTED;
        }

        if (null != failedConnectionBlock)
        {
          failedConnectionBlock.Dispose();  // releases the change events held back after the failed connection.
          failedConnectionBlock = null;
        }
      }
      catch (Exception e)
      {
        using (var stateBlocker = new ProcessorBlock(this))
        {
          _Progress.IncrementAndIncreaseMaximum(1);
          switch (_State.BaseConnectionState)
          {
            case ConnectionStateT.CONNECTING:
              TraceException("Base connection exception in GetDeviceConfiguration", e, TraceWarning);
              using (var stateBlocker2 = new ProcessorBlock(this))
              {
                _State.UpdateStageStatus(StatusT.WARNING_GET_DEVICE_CONFIG_FAILED);
                _State.BaseConnectionState = ConnectionStateT.DISCONNECTED;
              }
              break;
            case ConnectionStateT.DISCONNECTING:
              TraceException("Base disconnection exception in GetDeviceConfiguration", e, TraceWarning);
              _State.BaseConnectionState = ConnectionStateT.DISCONNECTION_FAILED;
              break;
            case ConnectionStateT.CONNECTED:
            default:
              _State.UpdateStageStatus(StatusT.ERROR_OTHER_FAILURE);
              TraceException("Unexpected _State.BaseConnectionState during unexpected exception - " +
                              _State.BaseConnectionState, e, TraceError);
              break;
          }
        }
      }

      TraceInfo("Base application connection: " +
        (_State.BaseConnectionState == ConnectionStateT.DISCONNECTION_FAILED
        ? "disconnection failed" : "disconnected"));
      _State.EndStage();

      return _State.StageStatus;
    }

    //======================================================================//
    StatusT SetBaseBootloaderModeUsingApplication(
      ProcessorBlock changeEventBlock // This is passed so it can be disposed of prior to a connection.
      )
    //======================================================================//
    {
      // Takes ownership of changeEventBlock and disposes it before connecting or returning early,
      // so held state changes are released before the blocking Connect. The caller must not use it
      // afterwards.
      if (IsCancelTriggered())
      {
        changeEventBlock.Dispose();
        changeEventBlock = null;
        return StatusT.CANCELLED;
      }

      StatusT stageStatus = StatusT.ERROR_SET_BOOTLOADMODE_FAILED;
      try
      {
        // Step 1: Attempt Application Connection
        TraceInfo("Base application connection: starting");
        TraceInfo("Base bootloader mode = " + _State.BootLoaderMode);
        _State.BaseConnectionMode = ConnectionModeT.APPLICATION_CONNECTION;
        _State.BootLoaderMode = BootloaderModeT.NOT_IN_BOOTLOADER_MODE;
        _State.BaseConnectionState = ConnectionStateT.CONNECTING;
        changeEventBlock.Dispose();
        changeEventBlock = null;
        if (_NanoLC.Connect(_ConnectionString))
        {
          try
          {
            TraceInfo("Base application connection: success");
            _State.BaseConnectionState = ConnectionStateT.CONNECTED;

            if (IsCancelTriggered())
            {
              stageStatus = StatusT.CANCELLED;
            }
            else
            {
              TraceInfo("Set base bootload mode: starting");
              _State.BootLoaderMode = BootloaderModeT.ENTERING_BOOTLOADER_MODE;
              _NanoLC.SetRunMode(NanoBaseComm.NanoModes.Stopped);
              if (_NanoLC.SetBootLoadMode())
              {
                TraceInfo("Set base bootload mode: success");
                Thread.Sleep(App.Config_BootLoaderConnectTimeout); // unlikely to happen but this resets the timeout so this is informative.
                _State.BootLoaderMode = BootloaderModeT.IDLE_ENTERED_BOOTLOADER_MODE;

                stageStatus = IsCancelTriggered() ? StatusT.CANCELLED : StatusT.SUCCESS;
              }
              else
              {
                TraceError("Set base bootload mode: failed");
                _State.BootLoaderMode = BootloaderModeT.NOT_IN_BOOTLOADER_MODE;
              }
            }
          }
          catch (Exception e)
          {
            TraceException("Exception in SetBaseBootloaderModeUsingApplication after base application connection made", e, TraceWarning);
            _State.BootLoaderMode = BootloaderModeT.NOT_IN_BOOTLOADER_MODE;
          }
          finally
          {
            TraceInfo("Base application connection: disconnecting");
            _State.BaseConnectionState = ConnectionStateT.DISCONNECTING;
            if (_State.BootLoaderMode != BootloaderModeT.IDLE_ENTERED_BOOTLOADER_MODE)
            {
              _NanoLC.Disconnect();
            }
            _State.BaseConnectionState = ConnectionStateT.DISCONNECTED;
          }
        }
        else
        {
          TraceWarning("Base application connection: failed");
          stageStatus = StatusT.ERROR_CONNECT_FAILED;
          _State.BaseConnectionState = ConnectionStateT.DISCONNECTED;
        }
      }
      catch (Exception e)
      {
        switch (_State.BaseConnectionState)
        {
          case ConnectionStateT.CONNECTING:
            TraceException("Base application connection exception in SetBaseBootloaderModeUsingApplication", e, TraceWarning);
            stageStatus = StatusT.ERROR_CONNECT_FAILED;
            _State.BaseConnectionState = ConnectionStateT.DISCONNECTED;
            break;

          case ConnectionStateT.DISCONNECTING:
            TraceException("Base application disconnection exception in SetBaseBootloaderModeUsingApplication", e, TraceWarning);
            _State.BaseConnectionState = ConnectionStateT.DISCONNECTION_FAILED;
            break;

          case ConnectionStateT.CONNECTED:
          default:
            stageStatus = StatusT.ERROR_OTHER_FAILURE;
            TraceException("Unexpected exception during unexpected _State.BaseConnectionState - " +
                            _State.BaseConnectionState, e, TraceError);
            break;
        }
      }
      finally
      {
        TraceInfo("Base application connection: " +
          (_State.BaseConnectionState == ConnectionStateT.DISCONNECTION_FAILED
          ? "disconnection failed" : "disconnected"));
      }

      return stageStatus;
    }

    //======================================================================//
    StatusT ProcessBaseFile(BaseProcessingKindT baseProcessingKind)
    //======================================================================//
    // The FlashMagic DLL can erase the firmware, write to flash, and verify
    // the firmware is written correctly to flash.
    {
      // Programs one base image, either the application or the pass-through firmware, through a
      // Flash Magic bootloader connection. The block holds back the StartStage events until it is
      // known whether an application connection is needed first.
      string fullFilename = null;
      _bAllowCancelDuringErase = false;
      ProcessorBlock block = new ProcessorBlock(this);

      if (baseProcessingKind == BaseProcessingKindT.PASSTHROUGH)
      {
        _State.StartStage(StageT.PROGRAM_BASE_PASSTHROUGH);
        fullFilename = _PassThroughFullFilename;
      }
      else // BaseProcessingKindT.APPLICATION
      {
        _State.StartStage(StageT.PROGRAM_BASE_APPLICATION);
        fullFilename = _BaseFullFilename;
      }

      // Step 1: Attempt Bootloader Mode
      StatusT stageStatus = StatusT.SUCCESS;

      // No need to set the bootload mode again.
      bool bNeedToSetBootMode = (_State.BaseConnectionMode != ConnectionModeT.NEVER_SET);
      // NEVER_SET means no base connection was tried since State.Reset. In that case no
      // application connection is made, and a later bootloader connection failure is only a
      // warning.
      if (bNeedToSetBootMode)
      {
        switch (_State.BootLoaderMode)
        {
          // These modes mean the base is already idle in its bootloader, so the application
          // connection is skipped.
          case BootloaderModeT.IDLE_ENTERED_BOOTLOADER_MODE:
          case BootloaderModeT.IDLE_ERASED:
          case BootloaderModeT.IDLE_WRITTEN:
          case BootloaderModeT.IDLE_VERIFIED:
            block.Dispose();
            block = null;
            break;

          default:
            // Ownership of the block passes to the callee, which disposes it.
            stageStatus = SetBaseBootloaderModeUsingApplication(block);
            block = null;
            break;
        }
      }
      else
      {
        block.Dispose();
        block = null;
      }

      if (StatusT.CANCELLED == stageStatus)
      {
        _State.UpdateStageStatus(StatusT.CANCELLED);
      }
      else
      {
        try
        {
          TraceInfo("Base bootloader connection: connecting");

          // Open the bootloader port
          using (var stateBlocker = new ProcessorBlock(this))
          {
            _State.BaseConnectionMode = ConnectionModeT.BOOTLOADER_CONNECTION;
            _State.BaseConnectionState = ConnectionStateT.CONNECTING;
          }

          using (var bootloaderBaseConnection = new BootloaderBaseConnection(_ComPortNumber, _BaudRate, _OscFreq))
          {
            try
            {
              TraceInfo("Base bootloader connection: success");

              using (var stateBlocker = new ProcessorBlock(this))
              {
                _State.BaseConnectionState = ConnectionStateT.CONNECTED;
                _State.BootLoaderMode = BootloaderModeT.IDLE_ENTERED_BOOTLOADER_MODE;
              }

              // Write the firmware to the device
              if (StatusT.SUCCESS == EraseFw(FlashMagic.Base, fullFilename))
              {
                if (StatusT.SUCCESS == WriteFw(FlashMagic.Base, fullFilename))
                {
                  VerifyFw(FlashMagic.Base, fullFilename);
                }
              }

            }
            catch (Exception e)
            {
              TraceException("Exception in ProcessBaseFile after base connection made", e, TraceError);
              using (var stateBlocker = new ProcessorBlock(this))
              {
                _State.UpdateStageStatus(StatusT.ERROR_OTHER_FAILURE);
                _State.BootLoaderMode = BootloaderModeT.IDLE_OPERATION_INTERRUPTED;
              }
            }
            finally
            {
              TraceInfo("Base bootloader connection: disconnecting");
              _State.BaseConnectionState = ConnectionStateT.DISCONNECTING;
            }
          }
          _State.BaseConnectionState = ConnectionStateT.DISCONNECTED;
        }
        catch (Exception e)
        {
          switch (_State.BaseConnectionState)
          {
            case ConnectionStateT.CONNECTING:
              TraceException("Base connection exception in ProcessBaseFile", e, TraceError);
              stageStatus = bNeedToSetBootMode ? StatusT.ERROR_CONNECT_FAILED : StatusT.WARNING_NO_BOOTLOADER_CONNECTION;
              using (var stateBlocker = new ProcessorBlock(this))
              {
                _State.UpdateStageStatus(stageStatus);
                _State.BaseConnectionState = ConnectionStateT.DISCONNECTED;
                _State.BootLoaderMode = BootloaderModeT.NOT_IN_BOOTLOADER_MODE;
              }
              break;

            case ConnectionStateT.DISCONNECTING:
              TraceException("Base disconnection exception in ProcessBaseFile", e, TraceWarning);
              _State.BaseConnectionState = ConnectionStateT.DISCONNECTION_FAILED;
              break;

            case ConnectionStateT.CONNECTED:
            default:
              _State.UpdateStageStatus(StatusT.ERROR_OTHER_FAILURE);
              TraceException("Unexpected _State.BaseConnectionState during unexpected exception - " +
                             _State.BaseConnectionState, e, TraceError);
              break;
          }
        }
        finally
        {
          TraceInfo("Base bootloader connection: " +
            (_State.BaseConnectionState == ConnectionStateT.DISCONNECTION_FAILED
            ? "disconnection failed" : "disconnected"));
        }
      }

      _State.EndStage();
      return _State.StageStatus;
    }

    //======================================================================//
    StatusT EraseFw(IFlashMagic flashMagic, string filename)
    //======================================================================//
    {
      // Erases every sector (start and end both 0) with timeouts of 5 and 10. A pending cancel
      // skips the erase, and the base is still marked as interrupted below.
      StatusT stageStatus = StatusT.ERROR_ERASE_FAILED;
      if (IsCancelTriggered())
      {
        stageStatus = StatusT.CANCELLED;
      }
      else
      {
        _NumberOfEraseIncrements = 0;
        try
        {
          TraceInfo("Erasing firmware: starting");

          // Set the bootloader mode.
          _State.BootLoaderMode = BootloaderModeT.ERASING;

          flashMagic.SetTimeouts(5, 10);
          IntPtr retPtr = flashMagic.Erase(FlashMagic.FM_DEVICE,
                                           0, // ≥0	Sector Start Number
                                           0, // ≥0	Sector End Number – erases all the sectors if both are 0.
                                           s_EraseProgressCallBack,
                                           (IntPtr)_Gch,
                                           filename);

          // Check the return code.
          FlashMagic.Result res = (FlashMagic.Result)Marshal.PtrToStructure(retPtr, typeof(FlashMagic.Result));
          FlashMagic.StatusT ExecStatus = (FlashMagic.StatusT)res.result;

          switch (ExecStatus)
          {
            case FlashMagic.StatusT.OK:
              {
                TraceInfo("Firmware erase success");
                stageStatus = StatusT.SUCCESS;
              }
              break;

            case FlashMagic.StatusT.ERROR_CANCELLED:
              {
                stageStatus = StatusT.CANCELLED;
                TraceError("Firmware erase cancelled");
              }
              break;

            default:
              TraceError("Firmware erase failure: " + ExecStatus);
              break;
          }
        }
        catch (Exception e)
        {
          TraceError("Firmware erase exception: " + e.Message);
        }
        finally
        {
          // The following behaves like a PLL and dithers around the final (expected number of steps)
          // As it is short one step, it just increments whether the value hits max or not.
          int nNumSteps = GetNumberOfEraseProgressSteps(filename);
          // Same reconciliation as in WriteFw. With an estimate of 2, five callbacks add 4, and
          // none take 2 steps.
          if (_NumberOfEraseIncrements > nNumSteps)
          {
            _Progress.IncrementAndIncreaseMaximum((_NumberOfEraseIncrements - nNumSteps) + 1); // += to count the remainder;
          }
          else
          {
            for (int nIdx = nNumSteps; nIdx > _NumberOfEraseIncrements; nIdx--)
            {
              _Progress.Increment();
            }
          }
        }
      }

      using (var stateBlocker = new ProcessorBlock(this))
      {
        // Any result other than SUCCESS marks the base as interrupted and records the status,
        // which is how a cancel reaches the stage status.
        _State.BootLoaderMode = (StatusT.SUCCESS == stageStatus) ?
          BootloaderModeT.IDLE_ERASED : BootloaderModeT.IDLE_OPERATION_INTERRUPTED;
        if (StatusT.SUCCESS != stageStatus)
          _State.UpdateStageStatus(stageStatus);
      }
      return stageStatus;
    }

    //======================================================================//
    static int EraseProgressCallBack(int status, uint value, uint value2, IntPtr callbackparam)
    //======================================================================//
    {
      // Recovers the updater from the handle given to Erase. Each callback counts as one progress
      // step and records the block reported in value.
      GCHandle gch = (GCHandle)callbackparam;
      FlashUpdater flashMagicManager = (FlashUpdater)gch.Target;

      // Update the progress bar.
      flashMagicManager._NumberOfEraseIncrements++;
      using (var stateBlocker = new ProcessorBlock(flashMagicManager))
      {
        flashMagicManager._Progress.Increment();
        flashMagicManager._State.LastErasedBlock = value;
      }

      // _bAllowCancelDuringErase is tested first. While it is false the pending cancel is not
      // consumed here and the erase runs to the end; the request is then picked up by the next
      // IsCancelTriggered call. A return of 0 asks the operation to stop and 1 asks it to go on.
      bool cancelCallBack = flashMagicManager._bAllowCancelDuringErase && flashMagicManager.IsCancelTriggered();
      return cancelCallBack ? 0 : 1;
    }

    //======================================================================//
    StatusT WriteFw(IFlashMagic flashMagic, string filename)
    //======================================================================//
    {
      StatusT stageStatus = StatusT.ERROR_WRITE_FAILED;

      _NumberOfWriteIncrements = 0;
      try
      {
        TraceInfo("Writing firmware: starting");

        _State.BootLoaderMode = BootloaderModeT.WRITING;

        //   Basic Firmware Erase/Firmware Program Behavior
        //    For the erase and program to happen, the Flash Magic application must make an initial
        //    connection with  the microcontroller running the bootloader code. This applies for the
        //    both the Erase and Program Firmware functions described later in this document. As
        //    mentioned earlier, the bootloader waits for  the host to make the initial connection for
        //    15 seconds after a reset. In a typical system reset, the bootloader is busy loading. A
        //    reset in the bootloader, however, is usually the result of a user pressing a key (like a
        //    device upgrade) or as part of a repair. In the latter case, the bootloader will be
        //    waiting for the Flash Magic application to connect – which happens when the 'erase
        //    then program' or 'program' button is clicked.
        //
        //    Once started, the erase or erase/program functions go along their way. Each
        //    command sent to the bootloader from Flash Magic must be responded by the
        //    bootloader within a certain time. This time-out is default set at: Global Time-out = 5
        //    seconds for all commands except erase sectors whose time-out is set at 10 seconds.
        //    Following the erase, depending on which option has been selected, the program
        //    function begins.

        // Presumably this can erase sectors without erasing the blank check sector, 
        // This could prevent application of a bootload system
        flashMagic.SetDefaultTimeouts();
        IntPtr retPtr = flashMagic.Program(filename,
                                           0,          // Type (0 FM_TYPE_HEX_FILE, 1 FM_TYPE_BINARY_FILE, 2 FM_TYPE_S19_FILE)  UINT32
                                           0,          // Lock Flash                                                            INT32
                                           0,          // Verify after programming                                              UINT32 
                                           0,          // Boot Vector                                                           UINT32 not used if Execute After Programming flag is not set. 
                                           null,       // Buffer Type (0 FM_BUFFER_POINTER, 1 FM_BUFFER_FILE)                   INT32	
                                           null,       // Boot Vector - N/A to NANO BOARD                                       INT32  p_boot_buff  //void * p_boot_buff
                                           0,          // Pointer to Boot Vector Size - N/A to NANO BOARD	                     UINT32 p_boot_buff_size, ::::=  (UINT32 *) 
                                           0,          // Execute After Programming                                             UINT32 
                                           0,
                                           s_WriteProgressCallBack, // Write progress callback
                                           (IntPtr)_Gch);  // callbackParam

        // Check the return code.
        FlashMagic.Result res = (FlashMagic.Result)Marshal.PtrToStructure(retPtr, typeof(FlashMagic.Result));

        FlashMagic.StatusT ExecStatus = (FlashMagic.StatusT)res.result;
        switch (ExecStatus)
        {
          case FlashMagic.StatusT.OK:
            {
              TraceInfo("Firmware write success");
              // The write callback records a cancel in the stage status, so on an OK result this
              // returns CANCELLED after a cancel during the write and otherwise the status the
              // stage already had.
              stageStatus = _State.StageStatus; // Since all status reporting is managed by the progress controller, this is a pass-thru.
            }
            break;

          case FlashMagic.StatusT.ERROR_CANCELLED:
            stageStatus = StatusT.CANCELLED;
            break;

          default:
            TraceError("Firmware write failure: " + ExecStatus);
            break;
        }
      }
      catch (Exception e)
      {
        TraceError("Firmware programming exception: " + e.Message);
      }
      finally
      {
        // The following behaves like a PLL and dithers around the final (expected number of steps)
        // As it is short one step, it just increments whether the value hits max or not.
        int nNumSteps = GetNumberOfWriteProgressSteps(filename);
        // Brings the write steps to the estimate. Extra callbacks grow the count by the excess
        // plus one and take one step; missing callbacks are made up one by one. Example with an
        // estimate of 35: 40 callbacks add 6, and 30 callbacks take 5 more steps.
        if (_NumberOfWriteIncrements > nNumSteps)
        {
          _Progress.IncrementAndIncreaseMaximum((_NumberOfWriteIncrements - nNumSteps) + 1); // += to get the remainder
        }
        else
        {
          for (int nIdx = nNumSteps; nIdx > _NumberOfWriteIncrements; nIdx--)
          {
            _Progress.Increment();
          }
        }
      }

      using (var stateBlocker = new ProcessorBlock(this))
      {
        _State.BootLoaderMode = (StatusT.SUCCESS == stageStatus) ?
          BootloaderModeT.IDLE_WRITTEN : BootloaderModeT.IDLE_OPERATION_INTERRUPTED;
        // Only a status that differs is passed on, so an OK write does not queue a second status
        // event.
        if (stageStatus != _State.StageStatus)
          _State.UpdateStageStatus(stageStatus);
      }
      return stageStatus;
    }

    //======================================================================//
    static int WriteProgressCallBack(int status, uint value, uint value2, IntPtr callbackparam)
    //======================================================================//
    {
      GCHandle gch = (GCHandle)callbackparam;
      FlashUpdater flashMagicManager = (FlashUpdater)gch.Target;

      flashMagicManager._NumberOfWriteIncrements++;
      using (var stateBlocker = new ProcessorBlock(flashMagicManager))
      {
        flashMagicManager._Progress.Increment();
        flashMagicManager._State.LastAddressWritten = value;
        if (flashMagicManager.IsCancelTriggered())
        {
          flashMagicManager._State.UpdateStageStatus(StatusT.CANCELLED);
        }
      }
      // Always asks Flash Magic to continue. A cancel is recorded as the stage status instead, and
      // WriteFw returns that status on an OK result, so ProcessBaseFile skips the verify pass.
      return 1;
    }

    //======================================================================//
    StatusT VerifyFw(IFlashMagic flashMagic, string filename)
    //======================================================================//
    {
      // Verifies from address 0 against the file. Unlike the write, a cancel stops the verify
      // through its callback, and ERROR_CANCELLED maps to CANCELLED.
      _NumberOfVerifyIncrements = 0;
      StatusT stageStatus = StatusT.ERROR_VERIFICATION_FAILED;
      try
      {
        TraceInfo("Verifying firmware: starting");

        _State.BootLoaderMode = BootloaderModeT.VERIFYING;
        IntPtr retPtr = flashMagic.Verify(filename,
                                          0, // Verify start address
                                          s_VerifyProgressCallBack,
                                          (IntPtr)_Gch);

        // Check the return code.
        FlashMagic.Result res = (FlashMagic.Result)Marshal.PtrToStructure(retPtr, typeof(FlashMagic.Result));
        FlashMagic.StatusT ExecStatus = (FlashMagic.StatusT)res.result;

        switch (ExecStatus)
        {
          case FlashMagic.StatusT.OK:
            TraceInfo("Firmware verify success");
            stageStatus = StatusT.SUCCESS;
            break;

          case FlashMagic.StatusT.ERROR_CANCELLED:
            stageStatus = StatusT.CANCELLED;
            break;

          default:
            TraceError("Firmware verify failure: " + ExecStatus);
            break;
        }
      }
      catch (Exception e)
      {
        TraceError("Firmware verification exception: " + e.Message);
      }
      finally
      {
        // The following behaves like a PLL and dithers around the final (expected number of steps)
        // As it is short one step, it just increments whether the value hits max or not.
        int nNumSteps = GetNumberOfVerifyProgressSteps(filename);
        // Same reconciliation as in WriteFw, against the verify estimate.
        if (_NumberOfVerifyIncrements > nNumSteps)
        {
          _Progress.IncrementAndIncreaseMaximum((_NumberOfVerifyIncrements - nNumSteps) + 1); // += to count the remainder;
        }
        else
        {
          for (int nIdx = nNumSteps; nIdx > _NumberOfVerifyIncrements; nIdx--)
          {
            _Progress.Increment();
          }
        }
      }

      using (var stateBlocker = new ProcessorBlock(this))
      {
        _State.BootLoaderMode = (StatusT.SUCCESS == stageStatus) ?
          BootloaderModeT.IDLE_VERIFIED : BootloaderModeT.IDLE_OPERATION_INTERRUPTED;
        if (StatusT.SUCCESS != stageStatus)
          _State.UpdateStageStatus(stageStatus);
      }
      return stageStatus;
    }

    //======================================================================//
    static int VerifyProgressCallBack(int status, uint value, uint value2, IntPtr callbackparam)
    //======================================================================//
    {
      GCHandle gch = (GCHandle)callbackparam;
      FlashUpdater flashMagicManager = (FlashUpdater)gch.Target;

      // Verify progress is capped at the write callback count times 1024/100 = 10.24. For example,
      // 33 write callbacks allow at most int(33 × 10.24) = 337 verify increments. Callbacks past
      // the cap move neither the bar nor LastAddressVerified, but they still check for cancel.
      double nIncrementRatio = ((double)s_NumberOfBytesPerWrite) / ((double)s_NumberOfBytesPerVerify);

      // Update the progress bar.
      if (flashMagicManager._NumberOfVerifyIncrements < ((int)(flashMagicManager._NumberOfWriteIncrements * nIncrementRatio)))
      {
        flashMagicManager._NumberOfVerifyIncrements++;
        using (var stateBlocker = new ProcessorBlock(flashMagicManager))
        {
          flashMagicManager._Progress.Increment();
          flashMagicManager._State.LastAddressVerified = value;
        }
      }

      bool cancelCallBack = false;
      cancelCallBack = flashMagicManager.IsCancelTriggered();
      return cancelCallBack ? 0 : 1;
    }

    //======================================================================//
    void ResetSfxRelatedMembers()
    //======================================================================//
    {
      _SfxExtractLocation = null;
      _BaseFullFilename = null;
      _LcdFullFilename = null;
      _PassThroughFullFilename = null;
    }

    //======================================================================//
    StatusT ProcessSfx(bool hasDisplay, bool validate)
    //======================================================================//
    {
      // Runs the self-extracting package into a new folder under the temp path, checking every 500
      // ms for exit or cancel, then looks up the firmware files. CleanupSfx deletes the folder in
      // the cleanup stage.
      StatusT stageStatus = StatusT.ERROR_SFX_EXTRACTION_FAILED;

      if (stageStatus != StatusT.CANCELLED)  // Starts prooces always
      {
        _State.StartStage(StageT.PROCESS_SFX);
        ResetSfxRelatedMembers();   // sets _SfxExtractLocation to NULL

        // Only an existing file with an .exe extension is run; the extension check ignores case.
        if (File.Exists(_SfxPathname) && (Path.GetExtension(_SfxPathname).ToLower() == ".exe"))
        {
          // A random folder per run keeps files from an earlier package out of the lookup.
          this._SfxExtractLocation = Path.GetTempPath();
          _SfxExtractLocation += Path.GetRandomFileName();

          try
          {
            // Attempt to extract the .sfx file.
            string pars = " -d" + "\"" + _SfxExtractLocation + "\"";
            TraceInfo("FlashUpdater: Creating SFX process.");
            Process procSfx = Process.Start(_SfxPathname, pars);

            bool bExited = false;
            bool bCancelDetected = false;
            while (!bExited && !bCancelDetected)
            {
              bExited = procSfx.WaitForExit(500);
              bCancelDetected = IsCancelTriggered();
            }

            if (bCancelDetected)
            {
              stageStatus = StatusT.CANCELLED;
              TraceInfo("FlashUpdater: Cancel detected in SFX process.");
            }
            else
            {
              if (0 == procSfx.ExitCode)
              {
                // A package without matching files is reported as CANCELLED rather than as an
                // error.
                stageStatus = GetFwFilenamesFromPackage(_SfxExtractLocation, hasDisplay, validate) ? StatusT.SUCCESS : StatusT.CANCELLED;
              }
              else
              {
                TraceError("Error processing SFX extraction - exit code: " + procSfx.ExitCode);
              }
            }
          }
          catch (Exception e)
          {
            TraceError("Exception processing SFX extraction: " + e.Message);
          }
        }
        else
        {
          TraceError("FlashUpdater: Sfx file does not exist or does not have exe extension: " + _SfxPathname);
          stageStatus = StatusT.ERROR_INVALID_SFX_FILE;
        }

        using (var stateBlocker = new ProcessorBlock(this))
        {
          _State.UpdateStageStatus(stageStatus);
          _State.EndStage();
        }
        if (stageStatus == StatusT.CANCELLED)   // can not reload Display Config file because Cancelled so wait for user.
        {
          _State.StartStage(StageT.WAIT_FOR_INPUT_BASE_ID_MISMATCH);
          State.ChangeEventArgs changeEventArgs = _StateChangeEventProcessor.LastEventArgs;
          _State.EndStage();
        }
      }
      return stageStatus;
    }

    //======================================================================//
    void CleanupSfx()
    //======================================================================//
    {
      // A folder that is already gone is not an error. Other delete failures are traced, and the
      // run still ends.
      if (this._SfxExtractLocation != null)
      {
        TraceInfo("Cleanup SFX");
        try
        {
          Directory.Delete(_SfxExtractLocation, true);
        }
        catch (DirectoryNotFoundException)
        {
          // Ignore this exception because it is "already" deleted.
        }
        catch (Exception e)
        {
          TraceError("Could not delete Temp SFX extraction folder: " + e.Message);
        }
      }
    }

    //======================================================================//
    bool GetFwFilenamesFromPackage(string sfxExtractLocation, bool hasDisplay, bool validate)
    //======================================================================//
    {
      // With validate set, the base and display files must match the hardware IDs and major
      // revisions read by GetDeviceConfiguration; without it, 0 matches any. When hasDisplay is
      // set the LCD file is required. The pass-through file is looked up only once an LCD file was
      // found, and its absence fails the package.
      uint modMajorRev = 0;
      uint hardwareId = 0;
      if (validate)
      {
        modMajorRev = _NanoLC.Revision.BaseFW_MajorRev;
        // Needs the configuration from a successful GetDeviceConfiguration, with a BASE entry in
        // ModuleConfigList.
        hardwareId = _NanoLC.Configuration.ModuleConfigList[ModuleTypes.NanoBase].HardwareID;
      }
      bool bSuccess = ProcessFileInSfxPackage(
        sfxExtractLocation,
        s_BaseFilenamePrefix,
        modMajorRev,
        hardwareId,
        ref _BaseFullFilename,
        ref _State._BaseFileRevision);

      if (bSuccess && hasDisplay)
      {
        if (validate)
        {
          modMajorRev = _NanoLC.Revision.DisplayFW_MajorRev;
          hardwareId = _NanoLC.Configuration.ModuleConfigList[ModuleTypes.Display].HardwareID;
        }
        bSuccess = ProcessFileInSfxPackage(
          sfxExtractLocation,
          s_LcdFilenamePrefix,
          modMajorRev,
          hardwareId,
          ref _LcdFullFilename,
          ref _State._DisplayFileRevision);

        if (bSuccess && _LcdFullFilename != null)
        {
          if (validate)
          {
            modMajorRev = 0;
            hardwareId = 1;
          }
          bSuccess = ProcessFileInSfxPackage(
            sfxExtractLocation,
            s_PassThroughFilenamePrefix,
            modMajorRev,
            hardwareId,
            ref _PassThroughFullFilename,
            ref _State._PassThroughFileRevision);
        }
      }

      if (bSuccess)
      {
        if (null == _BaseFullFilename)
        {
          TraceError("Update package missing required Base file.");
          bSuccess = false;
        }
        else if ((null != _LcdFullFilename) && (null == _PassThroughFullFilename))
        {
          TraceError("Update package has LCD file but no PassThrough file.");
          bSuccess = false;
        }
      }

      return bSuccess;
    }

    //======================================================================//
    bool IsFirmwareFileMatch (string fileName,
                              string filenamePrefix,
                              uint hardwareId,
                              uint majorRev)
    //======================================================================//
    {
        // Names take the form prefix,hardwareId,major.minor plus an extension, e.g.
        // "nanoBase,3,2.07.bin". Only the last extension is stripped, so "nanoBase,3,2.07" alone
        // would lose ".07" and fail the revision check. The prefix ignores case. The hardware ID
        // is compared as decimal text, so "03" does not match 3. A hardware ID or major revision
        // of 0 matches any. The minor revision must parse but is not compared.
        string strippedFileName = Path.GetFileNameWithoutExtension(fileName);
        string[] splitFileName = strippedFileName.Split(',');

        // If the file name structure does not match, then it is not a match
        if (splitFileName.Length != 3)
          return false;

        // If the prefix does not match, then it is not a match.
        if (!String.Equals(splitFileName[0], filenamePrefix, StringComparison.OrdinalIgnoreCase))
          return false;

        // If the Hardware ID does not match, then it is not a match
        if ((hardwareId != 0) && (!String.Equals(splitFileName[1], hardwareId.ToString(), StringComparison.OrdinalIgnoreCase)))
          return false;

        string[] splitRev = splitFileName[2].Split('.');

        // If the Revision structure does not match, then it is not a match
        if (splitRev.Length != 2)
          return false;

        uint currMajorRev = 0;
        if (!uint.TryParse(splitRev[0], out currMajorRev))
          return false;

        uint currMinorRev = 0;
        if (!uint.TryParse(splitRev[1], out currMinorRev))
          return false;

        if ((majorRev != 0) && (currMajorRev != majorRev))
          return false;

        // We have found a match if we made it this far
        return true;
    }

    //======================================================================//
    bool ProcessFileInSfxPackage (string sfxExtractLocation,
                                  string filenamePrefix,
                                  uint majorRev,
                                  uint hardwareId,
                                  ref string o_Filename,
                                  ref Revision o_FileRevision)
    //======================================================================//
    {
      // o_Filename must be null on entry, which ResetSfxRelatedMembers ensures; a value left from
      // before would be kept when nothing matches. When several files match, the one taken depends
      // on the order Directory.GetFiles returns them.
      bool bSuccess = false;
      try
      {
        // Find the first matching file
        string[] files = Directory.GetFiles(sfxExtractLocation);
        foreach (string fileName in files)
        {
          if (IsFirmwareFileMatch(fileName, filenamePrefix, hardwareId, majorRev))
          {
            o_Filename = fileName;
            break;
          }
        }

        if (null == o_Filename)
        {
          TraceInfo("Update package does not contain any " + filenamePrefix + ".* files for this ID and rev.");
          bSuccess = false;
        }
        else
        {
          TraceInfo("Update package contains a file: " + o_Filename);
          o_FileRevision = GetVersionFromFilename(o_Filename, filenamePrefix);
          bSuccess = true;
        }
      }
      catch (Exception e)
      {
        TraceError("Exception processing sfx package: " + e.Message);
        o_Filename = null;
        o_FileRevision = null;
      }

      return bSuccess;
    }

    /// <summary>
    /// Expects a name already accepted by IsFirmwareFileMatch. The third comma field is parsed, so
    /// "2.07" gives major 2, minor 7.
    /// </summary>
    static Revision GetVersionFromFilename(string pathname, string prefix)
    //======================================================================//
    {
      string filename = Path.GetFileNameWithoutExtension(pathname);
      string[] splitFilename = filename.Split(',');
      string revision = splitFilename[2];

      return new FlashUpdater.Revision(revision);
    }

    //======================================================================//
    #region Trace methods
    //======================================================================//
    //======================================================================//
    //======================================================================//
    //======================================================================//

    static int ReadBytes(SerialPort serialPort, byte[] buf, int offset, int count)
    {
      // Fills buf from offset one byte at a time until count bytes arrive or a read times out, and
      // returns how many arrived. If six are asked for and five arrive, 5 is returned after one
      // ReadTimeout, and the sixth slot keeps its old content.
      int bytesRead = 0;
      try
      {
        for (bytesRead = 0; bytesRead < count; bytesRead++)
        {
          buf[offset + bytesRead] = (byte)serialPort.ReadByte();
        }
      }
      catch (TimeoutException)
      {
        // We probably got back what we want. Eat the exception and return the amount read.
      }
      return bytesRead;
    }


    delegate void TraceFunc(string msg);

    /// <summary>
    /// Traces the message and then each inner exception with the same prefix, outermost first.
    /// </summary>
    static void TraceException(string msg, Exception e, TraceFunc traceFunc)
    {
      traceFunc(msg + ": " + e.Message);
      if (e.InnerException != null)
      {
        TraceException(msg, e.InnerException, traceFunc);
      }
    }

    static void TraceStart(string msg)
    {
      // Each trace line carries the local time and this updater's event ID.
      msg = String.Format("{0}, {1}", DateTime.Now.ToLocalTime(), msg);
      s_TraceSrc.TraceEvent(TraceEventType.Start, s_EventId, msg);
    }
    static void TraceCritical(string msg)
    {
      msg = String.Format("{0}, {1}", DateTime.Now.ToLocalTime(), msg);
      s_TraceSrc.TraceEvent(TraceEventType.Critical, s_EventId, msg);
    }
    static void TraceError(string msg)
    {
      msg = String.Format("{0}, {1}", DateTime.Now.ToLocalTime(), msg);
      s_TraceSrc.TraceEvent(TraceEventType.Error, s_EventId, msg);
    }
    static void TraceInfo(string msg)
    {
      msg = String.Format("{0}, {1}", DateTime.Now.ToLocalTime(), msg);
      s_TraceSrc.TraceEvent(TraceEventType.Information, s_EventId, msg);
    }
    static void TraceWarning(string msg)
    {
      msg = String.Format("{0}, {1}", DateTime.Now.ToLocalTime(), msg);
      s_TraceSrc.TraceEvent(TraceEventType.Warning, s_EventId, msg);
    }

    static void CheckIfFlashMagicBaseLibraryExists()
    {
      // Used only to load the library; the result is not checked.
      IntPtr retPtr = FlashMagic.Base.Disconnect();    // Sends no IO commands
      FlashMagic.Result res = (FlashMagic.Result)Marshal.PtrToStructure(retPtr, typeof(FlashMagic.Result));
    }

    static void CheckIfFlashMagicDisplayLibraryExists()
    {
      IntPtr retPtr = FlashMagic.Display.Disconnect();    // Sends no IO commands
      FlashMagic.Result res = (FlashMagic.Result)Marshal.PtrToStructure(retPtr, typeof(FlashMagic.Result));
    }
    #endregion

    #endregion

    #region Local Data
    #region NanoFlashUpdater Class Data

    // Used to obtain max progress steps format for the GetProgressSteps() function.
    // NOTE:  No attempt is made to determine the ideal assignment in a Divide and Conquer Algorithm. Instead, it is done linearly flowing and completing one step ahead of the progress bar!
    // The formula for determining progress steps is P = (d/b)+1, where P = wait state progress steps, d = number of download data bytes, and b = data bytes increment sent on each write!
    // With current data from S19 file can be approximated as (file_length_in_bytes/60)+1 data block wait states where the length is probably in number of lines.
    // Increase this value when reducing the file progress steps P to keep the bar close to done.
    // Decrease this value when increasing the file progress steps P to keep the bar close to done.
    // Be characteristically conservative, The user will forgive an early 104% because it was close to 100%
    static readonly int s_NumberOfBytesPerErase = 51000; // established by collecting data of actual massive runs. Conservative over the PWM device.
    static readonly int s_NumberOfBytesPerWrite = 1024; // confirmed through SPC UDM file
    static readonly int s_NumberOfBytesPerVerify = 100; // Not measured

    /// <summary>
    /// The delegates are held in static fields so the garbage collector does not reclaim them while
    /// native code holds the callback pointers.
    /// </summary>
    static FlashMagic.ProgressCallBack s_EraseProgressCallBack = new FlashMagic.ProgressCallBack(EraseProgressCallBack);
    static FlashMagic.ProgressCallBack s_WriteProgressCallBack = new FlashMagic.ProgressCallBack(WriteProgressCallBack);
    static FlashMagic.ProgressCallBack s_VerifyProgressCallBack = new FlashMagic.ProgressCallBack(VerifyProgressCallBack);

    #endregion

    #region Trace members
    static int s_EventId = 0;
    static TraceSource s_TraceSrc = Diagnostics.TraceSrc;
    #endregion
    #endregion

    #region Data
    string _ConnectionString;
    uint _ComPortNumber;
    BaudRate _BaudRate;
    double _OscFreq;
    string _SfxPathname;

    INanoComm _NanoLC;
    SerialPort _SerialPort;

    State _State;
    State.ChangeEventProcessor _StateChangeEventProcessor;

    Progress _Progress;
    Progress.ChangeEventProcessor _ProgressChangeEventProcessor;

    Thread _Thread;
    bool _bCancel;
    bool _bCancelTriggered;
    bool _bAllowCancelDuringErase;

    ManualResetEvent _ThreadExitEvent;
    GCHandle _Gch;

    bool _IsDisposed;

    string _SfxExtractLocation;
    string _BaseFullFilename;
    string _LcdFullFilename;
    string _PassThroughFullFilename;
    int _NumberOfEraseIncrements;
    int _NumberOfWriteIncrements;
    int _NumberOfVerifyIncrements;

    static readonly string s_BaseFilenamePrefix = "nanoBase";
    static readonly string s_LcdFilenamePrefix = "nanoLCD";
    static readonly string s_PassThroughFilenamePrefix = "nanoPass";
    #endregion
  }
}
