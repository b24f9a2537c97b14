/*
 * HTTP task that stores a URL, a method, parameters and three result callbacks. Create calls Init,
 * which sets the type and the Init state. The send handlers mark the task finished, call the
 * matching callback, then call DoFinish so a queue can drop the task.
 */
using System;
using System.Collections.Generic;
using LitJson;

namespace Outset
{
    public class TaskHttp : TaskBase
    {
        public bool IsBackground { get; set; }
        private string _url;
        private string _method;
        private Dictionary<string, string> _requestParameters;
        private Action<JsonData> _succ;
        private Action<int> _fail;
        private Action<int> _sysFail;

        public static TaskHttp Create(string url, string method, Dictionary<string, string> requestParameters,
            Action<JsonData> succ, Action<int> fail=null, Action<int> sysFail=null)
        {
            TaskHttp taskHttp = new TaskHttp();
            taskHttp.Init(url, method, requestParameters, succ, fail, sysFail);
            return taskHttp;
        }

        public void Init(string url, string method, Dictionary<string, string> requestParameters,
            Action<JsonData> succ, Action<int> fail, Action<int> sysFail)
        {
            this.SetType(TaskType.Task_Http);
            // IsBackground is reset to false here, so it has to be set after Init or Create.
            this.SetState(TaskState.Task_Init);
            this._url = url;
            this._method = method;
            this._requestParameters = requestParameters;
            this._succ = succ;
            this._fail = fail;
            this._sysFail = sysFail;
            this.IsBackground = false;
        }

        public override void Execute()
        {
            // Only moves the state to Running; the request itself is not issued in this method.
            this.SetState(TaskState.Task_Running);
        }

        private void OnSendSuccess(JsonData data)
        {
            // The state is set to Finish before the success callback runs, so IsFinish is already
            // true inside it. DoFinish comes last, after the callback has run.
            this.SetState(TaskState.Task_Finish);
            //发送成功回调.
            if (null != _succ)
            {
                this._succ(data);
            }
            DoFinish();
        }

        private void OnSendFail(int errCode)
        {
            this.SetState(TaskState.Task_Finish);
            
            if (null != _fail)
            {
                this._fail(errCode);
            }
            DoFinish();
        }

        private void OnSendSysFail(int errCode)
        {
            this.SetState(TaskState.Task_Finish);

            if (null != _sysFail)
            {
                this._sysFail(errCode);
            }
            DoFinish();
        }
    }
}
