using System;

namespace AsHFSM2
{
    /// <summary>
    /// The state machine of an AI agent: switching quits the old state and enters the new one
    /// through the owner's callbacks. While LockState is set only a forced switch goes through.
    /// </summary>
    public class StateMachine
    {
        public AI_STATE _state = AI_STATE.None;
        public bool LockState;
        public AI_STATE HostageBornStage = AI_STATE.None;

        private readonly Action<AI_STATE> _onEnter;
        private readonly Action<AI_STATE> _onQuit;

        public StateMachine(Action<AI_STATE> onEnter, Action<AI_STATE> onQuit)
        {
            _onEnter = onEnter;
            _onQuit = onQuit;
        }

        public AI_STATE CurrentState
        {
            get { return _state; }
        }

        public void SetNextState(AI_STATE state, bool force = false)
        {
            if (LockState && !force)
            {
                return;
            }
            AI_STATE old = _state;
            if (_onQuit != null)
            {
                _onQuit(old);
            }
            _state = state;
            if (_onEnter != null)
            {
                _onEnter(state);
            }
        }
    }
}
