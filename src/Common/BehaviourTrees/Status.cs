/*
 * Outcome values of a behaviour-tree step: success, failure, or still running.
 */
namespace Common.BehaviourTrees
{
    public enum Status
    {
        SUCCESS,
        FAILURE,
        RUNNING,
    }
}
