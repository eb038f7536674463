/*
 * While the component is enabled, it asks the action handler to read messages every intervalTime
 * seconds, starting 0.25 s after enabling. Disabling cancels the loop.
 */
using UnityEngine;
using PrivetorLab.Core;

public class ChatPanelMessagesFeeds : MonoBehaviour
{
    public IActionHandler actionHandler;
	
    protected bool _isloop = false;
	
    public float intervalTime = 0.2f;
	
    public void startReadLoop(bool start = true, float delay = 0.1f)
    {
        if (start) {
            // The flag and IsInvoking both guard against starting a second repeating invoke.
            if (!_isloop && !IsInvoking("readLoop")) {
                _isloop = true;
                // intervalTime is read only here, so a change takes effect at the next start.
                InvokeRepeating("readLoop", delay, intervalTime);
            }
        } else {
            if (IsInvoking("readLoop")) {
                  CancelInvoke("readLoop");
            }
            
            _isloop = false;
        }
    }
	
    private void readLoop()
    {
        if (actionHandler != null) {
            actionHandler.handleAction ("action_read_msg", null, null);
        }
    }
	
    private void OnDisable()
    {
        startReadLoop (false);
    }
	
    private void OnEnable()
    {
        startReadLoop (true, 0.25f);
    }
}
