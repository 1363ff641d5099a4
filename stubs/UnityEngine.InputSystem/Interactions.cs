// Stand-in for UnityEngine.InputSystem.Interactions: the interactions an action's "interactions" string
// names ("press(behavior=1)", "tap", "slowTap", "hold", "multiTap(tapCount=2)"), with the input
// system's default times; nothing ticks between state changes, so each is judged when its control is
// pressed or let go.
using System;
using System.Globalization;

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// Unity's interface declares Process and Reset; here it is empty, so these interactions only
    /// carry their parameters.
    /// </summary>
    public interface IInputInteraction
    {
    }
}

namespace UnityEngine.InputSystem.Interactions
{
    public enum PressBehavior { PressOnly, ReleaseOnly, PressAndRelease }

    public class PressInteraction : IInputInteraction
    {
        public PressBehavior behavior;
    }

    public class TapInteraction : IInputInteraction
    {
        /// <summary>
        /// Unity's interaction fields default to 0, which it reads as the input settings' defaults;
        /// here the default times sit in the fields themselves, so a parsed duration=0 stays 0.
        /// </summary>
        public float duration = 0.2f;
    }

    public class SlowTapInteraction : IInputInteraction
    {
        public float duration = 0.5f;
    }

    public class HoldInteraction : IInputInteraction
    {
        public float duration = 0.4f;
    }

    public class MultiTapInteraction : IInputInteraction
    {
        public int tapCount = 2;
        public float tapDelay = 0.75f;
        internal int m_Taps;
    }

    static class InteractionParser
    {
        // The first interaction named, with its parameters; null for none.
        internal static IInputInteraction Parse(string interactions)
        {
            if (string.IsNullOrWhiteSpace(interactions))
                return null;
            string first = interactions.Split(';')[0].Trim();
            int open = first.IndexOf('(');
            string name = (open < 0 ? first : first.Substring(0, open)).Trim().ToLowerInvariant();
            IInputInteraction result = name switch
            {
                "press" => new PressInteraction(),
                "tap" => new TapInteraction(),
                "slowtap" => new SlowTapInteraction(),
                "hold" => new HoldInteraction(),
                "multitap" => new MultiTapInteraction(),
                _ => throw new ArgumentException($"No interaction '{name}'")
            };
            if (open >= 0)
                foreach (string parameter in first.Substring(open + 1).TrimEnd(')').Split(','))
                {
                    string[] pair = parameter.Split('=');
                    if (pair.Length == 2)
                        Set(result, pair[0].Trim(), float.Parse(pair[1], CultureInfo.InvariantCulture));
                }
            return result;
        }

        static void Set(IInputInteraction interaction, string parameter, float value)
        {
            switch (interaction)
            {
                case PressInteraction p when parameter == "behavior": p.behavior = (PressBehavior)(int)value; break;
                case TapInteraction t when parameter == "duration": t.duration = value; break;
                case SlowTapInteraction s when parameter == "duration": s.duration = value; break;
                case HoldInteraction h when parameter == "duration": h.duration = value; break;
                case MultiTapInteraction m when parameter == "tapCount": m.tapCount = (int)value; break;
                case MultiTapInteraction m when parameter == "tapDelay": m.tapDelay = value; break;
            }
        }
    }
}
