// Stand-in for Unity's UnityEngine.AI namespace: src/ names it in a using only; NavMeshAgent keeps it declared.
namespace UnityEngine.AI
{
    /// <summary>Navigation agent component; src/ uses none of its members.</summary>
    public class NavMeshAgent : Behaviour
    {
    }
}
