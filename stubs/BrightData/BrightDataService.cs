// Stand-in for the Bright Data SDK (a monetisation service: the user may share bandwidth instead of paying),
// compiled into 003_Pages. It is not rebuilt: it holds the user's choice and a started flag, and reaches no server.
using System;

namespace rallaLio
{
    public class BrightDataService
    {
        /// <summary>The user's consent choice (BrdMessageEnum); none is asked here, so it stays init</summary>
        public int choice;

        public event Action<int> ChoiceChangeCallback;

        public bool IsStarted { get; private set; }

        public void Start() => IsStarted = true;

        public void Stop() => IsStarted = false;
    }
}
