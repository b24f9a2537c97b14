/*
 * Collects named request parameters in a dictionary, keeping the first value added for each name.
 */
using System.Collections.Generic;

namespace FrameWork.Net.Http {
    public class HttpArgs {

        /// <summary>
        /// The Paramaters property hands out this live dictionary, so changes made through it show
        /// up in Length and in later AddArgs checks.
        /// </summary>
        private Dictionary<string, object> args = new Dictionary<string, object>(); //基础参数

        public int Length
        {
            get { return args.Count; }
        }

        /// <summary>
        /// 参数集合
        /// </summary>
        public Dictionary<string, object> Paramaters
        {
            get { return args; }
        }

        /// <summary>
        /// 添加参数
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public void AddArgs(string name, object value)
        {
            // A second AddArgs with an existing name is ignored and does not overwrite the stored
            // value.
            if (!args.ContainsKey(name))
            {
                args.Add(name, value);
            }
        }

        /// <summary>
        /// 移除参数
        /// </summary>
        /// <param name="name"></param>
        public void RemoveArgs(string name)
        {
            // Removing a name that is not present does nothing.
            if (args.ContainsKey(name))
            {
                args.Remove(name);
            }
        }
    }
}
