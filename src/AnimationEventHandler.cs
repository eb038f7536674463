/*
 * Forwards an animation-end call to a receiver object and then to an optional code callback. Awake
 * caches the receiver's IEventHandler component, if it has one; a receiver assigned after Awake is
 * not cached, so it gets the SendMessage path.
 */
using UnityEngine;
using UnityEngine.Events;

public class AnimationEventHandler : MonoBehaviour
{
    public GameObject eventReceiver;

    public UnityAction OnAnimationEndEvent;

    private IEventHandler m_eventHandler;

    void Awake()
    {
        if(eventReceiver!=null)
        {
            m_eventHandler = eventReceiver.GetComponent(typeof(IEventHandler)) as IEventHandler;
        }
    }

    public void OnAnimationEnd()
    {
        // When the receiver lacks IEventHandler, SendMessage is used, and it requires some
        // component with an OnAnimationEnd method. The delegate below runs whether or not a
        // receiver is set.
        if (eventReceiver)
        {
            if(m_eventHandler != null)
            {
                m_eventHandler.EventHanlder();
            }
            else
            {
                eventReceiver.SendMessage("OnAnimationEnd"); 
            }
        }

        if(OnAnimationEndEvent!=null)
        {
            OnAnimationEndEvent();
        }
    }
}
