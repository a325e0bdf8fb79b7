// Stand-in for Rewired: plain replacement so the game's scripts run without Unity.
// The device stand-in: the host presses and releases actions and sets axes on a player (stand-in
// only: Press, Release, SetAxis); the changes are taken at the start of the next frame, so
// GetButtonDown / GetButtonUp are true only in the frame of the change, and GetAxisPrev is the
// value of the frame before. Several changes to one action before a frame: the last one counts.
using System.Collections.Generic;

namespace Rewired
{
    public static class ReInput
    {
        private static readonly PlayerHelper playerHelper = new PlayerHelper();

        public static PlayerHelper players
        {
            get { return playerHelper; }
        }

        public sealed class PlayerHelper
        {
            internal readonly Dictionary<int, Player> all = new Dictionary<int, Player>();

            public Player GetPlayer(int playerId)
            {
                if (!all.TryGetValue(playerId, out Player player))
                {
                    player = new Player();
                    all[playerId] = player;
                }
                return player;
            }
        }

        // Step (a) of a frame.
        internal static void Tick()
        {
            foreach (Player player in playerHelper.all.Values)
            {
                player.Tick();
            }
        }
    }

    public sealed class Player
    {
        private readonly HashSet<string> held = new HashSet<string>();
        private readonly HashSet<string> down = new HashSet<string>();
        private readonly HashSet<string> up = new HashSet<string>();
        private readonly Dictionary<string, bool> pendingButtons = new Dictionary<string, bool>();
        private Dictionary<string, float> axes = new Dictionary<string, float>();
        private Dictionary<string, float> previousAxes = new Dictionary<string, float>();
        private readonly Dictionary<string, float> pendingAxes = new Dictionary<string, float>();

        internal Player()
        {
        }

        public bool GetButton(string actionName)
        {
            return held.Contains(actionName);
        }

        public bool GetButtonDown(string actionName)
        {
            return down.Contains(actionName);
        }

        public bool GetButtonUp(string actionName)
        {
            return up.Contains(actionName);
        }

        public float GetAxis(string actionName)
        {
            return axes.TryGetValue(actionName, out float value) ? value : 0f;
        }

        public float GetAxisPrev(string actionName)
        {
            return previousAxes.TryGetValue(actionName, out float value) ? value : 0f;
        }

        /// <summary>Stand-in only: the action is held from the next frame on.</summary>
        public void Press(string actionName)
        {
            pendingButtons[actionName] = true;
        }

        /// <summary>Stand-in only: the action is released in the next frame.</summary>
        public void Release(string actionName)
        {
            pendingButtons[actionName] = false;
        }

        /// <summary>Stand-in only: the axis has this value from the next frame on.</summary>
        public void SetAxis(string actionName, float value)
        {
            pendingAxes[actionName] = value;
        }

        internal void Tick()
        {
            down.Clear();
            up.Clear();
            foreach (KeyValuePair<string, bool> change in pendingButtons)
            {
                if (change.Value && held.Add(change.Key))
                {
                    down.Add(change.Key);
                }
                else if (!change.Value && held.Remove(change.Key))
                {
                    up.Add(change.Key);
                }
            }
            pendingButtons.Clear();
            previousAxes = new Dictionary<string, float>(axes);
            foreach (KeyValuePair<string, float> change in pendingAxes)
            {
                axes[change.Key] = change.Value;
            }
            pendingAxes.Clear();
        }
    }
}
