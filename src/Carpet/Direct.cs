/*
 * Defines an enum with two values, Right and Left, in the Carpet namespace.
 */
namespace Carpet
{
    public enum Direct
	{
    	Right,
    	Left
    }
}
