using System;
using System.Collections;
using LitJson;

namespace NetBase
{
    /// <summary>
    /// Receives the local services' replies: on ec 0 the reply's sync part is written to the player
    /// store and its data part goes to the success callback; any other ec goes to the failure one.
    /// </summary>
    public class ClientNet
    {
        public void handleData(JsonData reply, bool applySync, bool showError, Action<JsonData> succ, Action<int> fail = null)
        {
            Handle(reply, applySync, succ, fail, DataStore.Instance.handleDataSync);
        }

        /// <summary>
        /// Same as handleData, but the store changes raise no events.
        /// </summary>
        public void handleDataOnlyForDB(JsonData reply, bool applySync, bool showError, Action<JsonData> succ, Action<int> fail = null)
        {
            Handle(reply, applySync, succ, fail, DataStore.Instance.NotRefreshhandleDataSync);
        }

        private void Handle(JsonData reply, bool applySync, Action<JsonData> succ, Action<int> fail, Action<JsonData> sync)
        {
            // The reply closes the wait view its request opened (the services pop it and never hide it).
            HudManager.Instance.HideWaitView();
            IDictionary fields = reply;
            int ec = (int)reply["ec"];
            if (ec != 0)
            {
                if (fail != null)
                {
                    fail(ec);
                }
                return;
            }
            if (applySync && fields.Contains("sync"))
            {
                sync(reply["sync"]);
            }
            if (succ != null)
            {
                succ(fields.Contains("data") ? reply["data"] : null);
            }
        }
    }
}
