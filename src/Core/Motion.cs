/*
 * Names three motion modes: Default, A2B and Back, in that order.
 */
namespace Core
{
    public enum Motion
    {
        Default,
        A2B,
        Back
    }
}
