/*
 * Base for items shown by CommonList; CommonList's SetAction and ClearAction messages store or
 * clear the handler that subclasses use for click actions.
 */
using UnityEngine;
using PrivetorLab.Core;

public class CommonListItem : MonoBehaviour
{
    protected IActionHandler handler;

    public virtual void SetContent(object data)
    {

    }

    protected void SetAction(IActionHandler ac)
    {
        this.handler = ac;
    }

    protected void ClearAction()
    {
        this.handler = null;
    }
}
