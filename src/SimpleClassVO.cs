/**
 * The answer to UserClassService's get / set current class (ClassesProxy), passed on as
 * "module_switch_class" / "module_switch_class_finish".
 */
public class SimpleClassVO : BaseVO
{
	/** the player's current class, 1 up (as ClassInfo.selectedClass) */
	public int selectedClass;
}
