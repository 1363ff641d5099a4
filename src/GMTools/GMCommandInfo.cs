/*
 * Defines attributes that mark methods as GM commands and tag their parameters with a display
 * name, type and option list, plus plain holders for a command's reflected method, target,
 * parameter metadata and current values, grouped into named categories. Selection parameters are
 * checked when their attribute is constructed.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// GM命令特性，用于标记可被GM系统调用的方法
/// </summary>
namespace EasyGM {
    [AttributeUsage(AttributeTargets.Method)]
    public class GMCommandAttribute : Attribute {
        public string Name { get; private set; }
        public string Description { get; private set; }

        public GMCommandAttribute(string name, string description = "") {
            Name = name;
            Description = description;
        }
    }

    /// <summary>
    /// GM参数特性，用于标记GM命令方法的参数
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public class GMParamAttribute : Attribute {
        public string DisplayName { get; private set; }
        public GMParamType ParamType { get; private set; }
        public string[] SelectionOptions { get; private set; }

        public GMParamAttribute(string displayName, GMParamType paramType, params string[] selectionOptions) {
            DisplayName = displayName;
            ParamType = paramType;

            // A Selection parameter with no options throws ArgumentException on construction,
            // which for attributes happens when reflection reads them.
            if (paramType == GMParamType.Selection) {
                if (selectionOptions == null || selectionOptions.Length == 0) {
                    throw new ArgumentException("Selection type parameters must provide selection options");
                }
            }

            // Options are stored for every type, so a non-selection parameter given no options
            // keeps an empty array from params.
            SelectionOptions = selectionOptions;
        }
    }

    /// <summary>
    /// GM命令信息，用于存储命令和参数的元数据
    /// </summary>
    public class GMCommandInfo {
        public string Name;
        public string Description;
        public MethodInfo Method;
        public Type DeclaringType;
        public object Target;
        public List<object> ParamValues = new List<object>();
        public List<GMParamAttribute> ParamAttributes = new List<GMParamAttribute>();
        public ParameterInfo[] Parameters;
    }

    /// <summary>
    /// GM类别信息
    /// </summary>
    public class GMCategoryInfo {
        public string CategoryName;
        public List<GMCommandInfo> Commands = new List<GMCommandInfo>();
    }
}
