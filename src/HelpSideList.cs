/*
 * Subclass of DScrollList that adds no members of its own.
 */
using UnityEngine;


public class HelpSideList : DScrollList
{	
}
