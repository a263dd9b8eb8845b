/*
 * Empty base for data handed to a state when it starts.
 */
namespace Common.Managers.States
{
    public class StartParameter
    {
    }
}
