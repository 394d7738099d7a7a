/*
 * Runs media actions on the player of the view that the controller page has selected.
 */
using rallaLio.Enums;
using rallaLio.Pages;

namespace rallaLio.Extensions
{
    public static class MediaPlayerExtension
    {
        /// <summary>
        /// Runs the action on the player that the controller page controls
        /// </summary>
        public static void ExecuteMediaPlayerActions(this ControllerPage page, MediaActions actions)
        {
            ViewLifeTime selected = page.ViewLifeTimeSelected;
            // Does nothing when no view is selected or the selected view has no player.
            if (selected?.Player is null) return;

            switch (actions)
            {
                case MediaActions.PlayPause:
                    // Chooses pause or play from the stored IsPlaying flag, not from the player
                    // itself, then flips the flag so the next call does the opposite.
                    if (selected.IsPlaying) selected.Player.OnPause(); else selected.Player.OnPlay();
                    selected.IsPlaying = !selected.IsPlaying;
                    break;
            }
        }
    }
}
