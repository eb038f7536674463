/*
 * A UIPanel subclass whose Start and setContent are empty, ignoring their input.
 */
using UnityEngine;

public class XXOO : UIPanel
{
    private void Start()
    {	

    }

    public void setContent(string vo)
    {
    }
}
