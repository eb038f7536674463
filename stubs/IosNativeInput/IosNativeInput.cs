// Stand-in for the iOS native text-input plug-in's component: an ordinary MonoBehaviour; there is no native keyboard here.
using UnityEngine;

public class IosNativeInput : MonoBehaviour
{
}
