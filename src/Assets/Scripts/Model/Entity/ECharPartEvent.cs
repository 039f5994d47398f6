/*
 * Declares ECharPartEvent as an EGameEvent subtype that adds no members.
 */
using Assets.Scripts.Model.DAL;
using Lemon.Extensions;


namespace Assets.Scripts.Model.Entity
{
    public class ECharPartEvent : EGameEvent
    {
       
    }
}
