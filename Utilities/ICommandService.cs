/*
 * Declares a service that executes commands, keeps a queue of commands for step-by-step playback,
 * and saves or loads its state through files or binary streams.
 */
using System.Collections.Generic;
using System.IO;

namespace Utilities
{
    public interface ICommandService
    {
        

        bool Execute(ICommand command);

        string LogInfo { get; }

        void BinaryDeserialize(Stream stream);

        void BinarySerialize(Stream stream);

        void Clear();

        int CurrentPlaybackStep { get; }

        void DeSerialize(string file);

        void Dump();

        bool PlayBackAcitve { get; }

        Queue<ICommand> PlayBackQueue { get; }

        void PlayBackStep();

        List<string> PlayBackStrings { get; }

        void Serialize(string file);

    }
}
