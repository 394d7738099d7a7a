using System;

namespace uPlayer.Models
{
    /// <summary>
    /// A question put to the user, and what is done with the answer: 1 for the positive button, 2 for the negative one, 0 when dismissed
    /// </summary>
    public class Dialog
    {
        private readonly Action<int> _answered;

        public Dialog(Action<int> answered)
        {
            _answered = answered;
        }

        public void PostAction(int answer) => _answered(answer);

        public void Dismiss() => _answered(0);
    }
}
