/*
 * Lua-exported extensions that run a callback when a Slider is pressed or released. Each Add
 * method finds or adds an EventTrigger on the slider's GameObject, removes one existing entry of
 * its event type, then adds a new entry. That entry's handler calls the callback only while the
 * slider is active and interactable. The Remove methods drop the entry again, and all four methods
 * share RemoveTriggerEntry.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Script.Utility
{
    [LuaWhiteList]
    public static class SliderExtensions
    {
        /// <summary>
        /// 指针抬起时的回调函数
        /// </summary>
        /// <param name="slider">滑动条</param>
        /// <param name="callback">回调函数</param>
        [LuaExportWhiteList]
        public static void AddPointerUpListener(this Slider slider, Action callback)
        {
            var context = new
            {
                Slider = slider,
                Callback = callback
            };
            // Unity's overloaded == treats a destroyed Slider as null too, so a destroyed slider
            // or a null callback returns without adding anything.
            if (context.Slider == null || context.Callback == null)
            {
                return;
            }
            // 给Slider添加EventTrigger(指针抬起事件)，用于滑动结束后回调
            EventTrigger trigger = context.Slider.GetComponent<EventTrigger>();
            if (trigger == null)
            {
                trigger = context.Slider.gameObject.AddComponent<EventTrigger>();
            }

         
            // Removes one earlier PointerUp entry, so repeated calls replace the callback instead
            // of stacking it; any further PointerUp entries added elsewhere are left in place.
            RemoveTriggerEntry(trigger, EventTriggerType.PointerUp);

            
            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerUp; // 监听的事件类型：指针抬起
            entry.callback.AddListener(delegate(BaseEventData eventData)
            {
                // Checked when the event fires, not when the listener is added, so a slider
                // disabled later stops calling back without being unregistered.
                if (!context.Slider.IsActive() || !context.Slider.IsInteractable()) // 仅当Slider可用时监听
                {
                    return;
                }

                context.Callback(); // 调用Lua中绑定的滑动结束回调函数
            });
            // 将事件添加到EventTrigger的触发列表中
            trigger.triggers.Add(entry);
        }
        
        
        /// <summary>
        /// 滑动条变化，没触发change值时回调函数
        /// </summary>
        /// <param name="slider">滑动条</param>
        /// <param name="callback">回调函数</param>
        [LuaExportWhiteList]
        public static void AddPointerDownListener(this Slider slider, Action callback)
        {
            var context = new
            {
                Slider = slider,
                Callback = callback
            };
            if (context.Slider == null || context.Callback == null)
            {
                return;
            }
            // 给Slider添加EventTrigger组件（用于监听PointerDown指针按下事件）
            EventTrigger trigger = context.Slider.GetComponent<EventTrigger>();
            if (trigger == null)
            {
                trigger = context.Slider.gameObject.AddComponent<EventTrigger>();
            }

            // 先移除原有同类型监听（避免重复添加导致回调多次触发）
            RemoveTriggerEntry(trigger, EventTriggerType.PointerDown);

            // 创建事件触发条目，配置要监听的事件
            EventTrigger.Entry entry = new EventTrigger.Entry();
            // Same steps as AddPointerUpListener but for PointerDown, so press and release entries
            // can sit together on one EventTrigger.
            entry.eventID = EventTriggerType.PointerDown; // 监听的事件类型：指针按下
            // 为事件添加回调逻辑：指针按下时执行,设置回调函数
            entry.callback.AddListener(delegate(BaseEventData eventData)
            {
                if (!context.Slider.IsActive() || !context.Slider.IsInteractable()) // 仅当Slider可用时监听
                {
                    return;
                }

                context.Callback(); // 调用Lua中绑定的滑动中回调函数
            });
            // 将事件条目添加到EventTrigger的触发列表中
            trigger.triggers.Add(entry);
        }


        /// <summary>
        /// 注销指针抬起的回调函数
        /// </summary>
        /// <param name="slider"></param>
        [LuaExportWhiteList]
        public static void RemovePointerUpListener(this Slider slider)
        {
            if (slider == null)

            {
                return;
            }

            EventTrigger trigger = slider.GetComponent<EventTrigger>();
            // A slider without an EventTrigger has no entry to remove.
            if (trigger == null)
            {
                return;
            }

            RemoveTriggerEntry(trigger, EventTriggerType.PointerUp);
        }


        /// <summary>
        /// 滑动条变化，没触发change值时 ,注销回调函数
        /// </summary>
        /// <param name="slider"></param>
        [LuaExportWhiteList]
        public static void RemovePointerDownListener(this Slider slider)
        {
            if (slider == null)
            {
                return;
            }

            EventTrigger trigger = slider.GetComponent<EventTrigger>();
            if (trigger == null)
            {
                return;
            }

            RemoveTriggerEntry(trigger, EventTriggerType.PointerDown);
        }

        /// <summary>
        /// 工具方法：移除EventTrigger上指定类型的监听事件
        /// </summary>
        /// <param name="trigger">EventTrigger组件</param>
        /// <param name="eventType">要移除的事件类型</param>
        static void RemoveTriggerEntry(EventTrigger trigger, EventTriggerType eventType)
        {
            var context = new
            {
                EventType = eventType
            };
            // List.Find returns the first entry with a matching event id, or null, so each call
            // removes at most one entry. The local function reads the event type through the
            // captured anonymous object.
            EventTrigger.Entry found = trigger.triggers.Find(MatchesEventType);

            if (found != null)
            {
                trigger.triggers.Remove(found);
            }

            bool MatchesEventType(EventTrigger.Entry entry)
            {
                return entry.eventID == context.EventType;
            }
        }
    }
}
