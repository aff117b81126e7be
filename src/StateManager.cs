/*
 * Holds named IState objects and one current state. When switching, it calls OnExit on the old
 * state and then OnEnter on the new one. Every switch needs a current state, so one must first be
 * registered with setDefault true.
 */
using System.Collections.Generic;

public class StateManager {
    private Dictionary<string, IState> states = new Dictionary<string, IState>();

    public IState current { get; private set; }

    public void RegisterState(string key, IState state, bool setDefault = false) {
        // Duplicate keys and null states are ignored, so the first registration under a key is the
        // one kept.
        if (!states.ContainsKey(key) && state != null) {
            states.Add(key, state);

            if (setDefault) {
                current = state;
            }
        }
    }

    public void UnregisterState(string key) {
        if (states.ContainsKey(key)) {
            // Removing a key leaves current unchanged, even if current was that state.
            states.Remove(key);
        }
    }

    public void SwitchState(string key) {
        if (states.ContainsKey(key) && states[key] != current && current != null) {
            current.OnExit();
            current = states[key];
            current.OnEnter();
        }
    }

    public void SwitchState(IState state) {
        // Unlike the key overload, this one exits and re-enters when it is given the current
        // state.
        if (state != null && states.ContainsValue(state) && current != null) {
            current.OnExit();
            current = state;
            current.OnEnter();
        }
    }

    public void SuspendCurrentState() {
        if (current != null) {
            current.OnSuspend();
        }
    }

    public void ResumeCurrentState() {
        if (current != null) {
            current.OnResume();
        }
    }

    public void RestartCurrentState(bool executeExit = true) {
        if (current != null) {
            if (executeExit) {
                current.OnExit();
            }

            current.OnEnter();
        }
    }
}
