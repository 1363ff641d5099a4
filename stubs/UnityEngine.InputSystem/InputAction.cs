// Stand-in for UnityEngine.InputSystem.InputAction: an action with its bindings that, while enabled,
// is started and performed when a binding is pressed (a modifier composite when all its parts are, any
// other composite when one part is) and cancelled when that ends or the action is disabled; an
// interaction (Interactions.cs) changes when it is performed or cancelled.
using System;
using System.Collections.Generic;
using UnityEngine.InputSystem.Interactions;

namespace UnityEngine.InputSystem
{
    public enum InputActionType
    {
        Value,
        Button,
        PassThrough
    }

    public enum InputActionPhase
    {
        Disabled,
        Waiting,
        Started,
        Performed,
        Canceled
    }

    public class InputAction : IDisposable
    {
        internal readonly List<InputBinding> m_Bindings = new List<InputBinding>();
        bool m_Actuated;
        int m_PerformedFrame = -1;
        readonly IInputInteraction m_Interaction;
        float m_PressTime, m_ReleaseTime = float.NegativeInfinity;

        public InputAction(string name = null, InputActionType type = default, string binding = null, string interactions = null, string processors = null, string expectedControlType = null)
        {
            this.name = name;
            this.type = type;
            this.interactions = interactions;
            m_Interaction = InteractionParser.Parse(interactions);
            if (binding != null)
                m_Bindings.Add(new InputBinding { id = Guid.NewGuid(), path = binding });
        }

        public string name { get; }
        public InputActionType type { get; }
        public string interactions { get; }
        public InputActionMap actionMap { get; internal set; }
        public IReadOnlyList<InputBinding> bindings => m_Bindings;
        public bool enabled { get; private set; }
        public InputActionPhase phase { get; private set; } = InputActionPhase.Disabled;
        public bool triggered => m_PerformedFrame == Time.frameCount;

        public event Action<CallbackContext> started;
        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        public bool IsPressed() => enabled && m_Actuated;

        public bool IsInProgress() => phase == InputActionPhase.Started || phase == InputActionPhase.Performed;

        // A binding already held when the action is enabled only counts from its next press.
        public void Enable()
        {
            if (enabled)
                return;
            enabled = true;
            phase = InputActionPhase.Waiting;
            // Unity performs a Value action at once when its control is already actuated on
            // enabling; here every type waits for the next change.
            m_Actuated = Actuated();
            InputSystem.s_EnabledActions.Add(this);
        }

        public void Disable()
        {
            if (!enabled)
                return;
            enabled = false;
            InputSystem.s_EnabledActions.Remove(this);
            m_Actuated = false;
            if (IsInProgress())
                Raise(canceled, InputActionPhase.Canceled);
            phase = InputActionPhase.Disabled;
        }

        public void Dispose() => Disable();

        internal void Evaluate()
        {
            bool actuated = Actuated();
            if (actuated == m_Actuated)
                return;
            m_Actuated = actuated;
            float now = Time.time, held = now - m_PressTime;
            if (actuated)
                m_PressTime = now;
            // The action type plays no part here: Value and PassThrough actions start and perform
            // on press like a Button, whereas Unity performs them on each value change and never
            // starts a PassThrough one.
            switch (m_Interaction)
            {
                case null:
                case PressInteraction p when p.behavior != PressBehavior.ReleaseOnly:
                    if (actuated)
                    {
                        Raise(started, InputActionPhase.Started);
                        Perform();
                    }
                    else if (m_Interaction is PressInteraction pr && pr.behavior == PressBehavior.PressAndRelease)
                        Perform();
                    else if (IsInProgress())
                        Cancel();
                    break;
                // Only the gap between taps is checked, and only at the next press; the length of
                // each tap is not, and Unity cancels as soon as the delay runs out.
                case MultiTapInteraction m:
                    if (actuated)
                    {
                        if (m.m_Taps > 0 && now - m_ReleaseTime > m.tapDelay)
                        {
                            Cancel();
                            m.m_Taps = 0;
                        }
                        if (m.m_Taps == 0)
                            Raise(started, InputActionPhase.Started);
                        break;
                    }
                    m_ReleaseTime = now;
                    if (++m.m_Taps >= m.tapCount)
                    {
                        m.m_Taps = 0;
                        Perform();
                    }
                    break;
                // No timers run here: a Hold performs only at release if held long enough, where
                // Unity's performs once the duration passes with the button still down; a Tap held
                // too long is likewise cancelled only at release.
                default:
                    if (actuated)
                        Raise(started, InputActionPhase.Started);
                    else if (m_Interaction is TapInteraction t ? held <= t.duration
                        : m_Interaction is SlowTapInteraction s ? held >= s.duration
                        : m_Interaction is HoldInteraction h ? held >= h.duration : true)
                        Perform(held);
                    else
                        Cancel(held);
                    break;
            }
        }

        void Perform(float duration = 0f)
        {
            m_PerformedFrame = Time.frameCount + 1;
            Raise(performed, InputActionPhase.Performed, duration);
        }

        void Cancel(float duration = 0f)
        {
            Raise(canceled, InputActionPhase.Canceled, duration);
            phase = InputActionPhase.Waiting;
        }

        void Raise(Action<CallbackContext> handlers, InputActionPhase newPhase, float duration = 0f)
        {
            phase = newPhase;
            try
            {
                handlers?.Invoke(new CallbackContext { action = this, phase = newPhase, interaction = m_Interaction, duration = duration });
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        bool Actuated()
        {
            for (int i = 0; i < m_Bindings.Count; i++)
            {
                InputBinding binding = m_Bindings[i];
                if (binding.isComposite)
                {
                    bool needsAll = binding.path != null && binding.path.IndexOf("Modifier", StringComparison.OrdinalIgnoreCase) >= 0;
                    bool any = false, all = true;
                    int j = i + 1;
                    for (; j < m_Bindings.Count && m_Bindings[j].isPartOfComposite; j++)
                    {
                        bool pressed = InputSystem.IsPressed(m_Bindings[j].effectivePath);
                        any |= pressed;
                        all &= pressed;
                    }
                    if (j > i + 1 && (needsAll ? all : any))
                        return true;
                    i = j - 1;
                }
                else if (!binding.isPartOfComposite && InputSystem.IsPressed(binding.effectivePath))
                    return true;
            }
            return false;
        }

        internal void CheckCanModify()
        {
            if (enabled)
                throw new InvalidOperationException($"Cannot change the bindings of action '{name}' while it is enabled");
        }

        public struct CallbackContext
        {
            public InputAction action { get; internal set; }
            public InputActionPhase phase { get; internal set; }
            public IInputInteraction interaction { get; internal set; }
            public double duration { get; internal set; }
            public bool started => phase == InputActionPhase.Started;
            public bool performed => phase == InputActionPhase.Performed;
            public bool canceled => phase == InputActionPhase.Canceled;
        }
    }
}
