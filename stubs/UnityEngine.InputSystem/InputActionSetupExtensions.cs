// Stand-in for UnityEngine.InputSystem.InputActionSetupExtensions: adding maps, actions and bindings,
// and erasing a binding (a composite with its parts); bindings change only while the action is disabled.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public static class InputActionSetupExtensions
    {
        public static InputActionMap AddActionMap(this InputActionAsset asset, string name)
        {
            var map = new InputActionMap(name) { asset = asset };
            asset.m_Maps.Add(map);
            return map;
        }

        /// <summary>
        /// The processors, groups and expected control layout arguments are ignored.
        /// </summary>
        public static InputAction AddAction(this InputActionMap map, string name, InputActionType type = default, string binding = null, string interactions = null, string processors = null, string groups = null, string expectedControlLayout = null)
        {
            var action = new InputAction(name, type, binding, interactions) { actionMap = map };
            map.m_Actions.Add(action);
            return action;
        }

        /// <summary>
        /// The interactions, processors and groups given are dropped, so the binding keeps only its
        /// path, unlike Unity, which stores each on the binding.
        /// </summary>
        public static BindingSyntax AddBinding(this InputAction action, string path, string interactions = null, string processors = null, string groups = null)
            => action.AddBinding(new InputBinding { path = path });

        public static BindingSyntax AddBinding(this InputAction action, InputBinding binding)
        {
            action.CheckCanModify();
            if (binding.id == Guid.Empty)
                binding.id = Guid.NewGuid();
            action.m_Bindings.Add(binding);
            return new BindingSyntax(action, action.m_Bindings.Count - 1);
        }

        public static CompositeSyntax AddCompositeBinding(this InputAction action, string composite, string interactions = null, string processors = null)
        {
            action.AddBinding(new InputBinding { path = composite, isComposite = true });
            return new CompositeSyntax(action);
        }

        public static BindingSyntax ChangeBinding(this InputAction action, int index) => new BindingSyntax(action, index);

        public struct BindingSyntax
        {
            readonly InputAction m_Action;
            readonly int m_Index;

            internal BindingSyntax(InputAction action, int index)
            {
                m_Action = action;
                m_Index = index;
            }

            public void Erase()
            {
                m_Action.CheckCanModify();
                List<InputBinding> bindings = m_Action.m_Bindings;
                int count = 1;
                if (bindings[m_Index].isComposite)
                    while (m_Index + count < bindings.Count && bindings[m_Index + count].isPartOfComposite)
                        count++;
                bindings.RemoveRange(m_Index, count);
            }
        }

        public struct CompositeSyntax
        {
            readonly InputAction m_Action;

            internal CompositeSyntax(InputAction action) => m_Action = action;

            /// <summary>
            /// Groups and processors are ignored; the part keeps only its name and path.
            /// </summary>
            public CompositeSyntax With(string name, string binding, string groups = null, string processors = null)
            {
                m_Action.AddBinding(new InputBinding { name = name, path = binding, isPartOfComposite = true });
                return this;
            }
        }
    }
}
