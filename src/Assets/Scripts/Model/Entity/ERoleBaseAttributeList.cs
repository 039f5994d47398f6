/*
 * Holds one record of role settings as public auto-properties: an integer ID, a name, a run of
 * float values, one bool flag and an integer status ID, with no validation or derived values.
 */
namespace Assets.Scripts.Model.Entity
{
   public class ERoleBaseAttributeList:EBase
    {
        /// <summary>
        /// The constructor assigns nothing, so until set every float is 0, the bool is false, both
        /// integers are 0 and RoleName is null rather than empty.
        /// </summary>
        public ERoleBaseAttributeList()
        {
        }

        public int ID
        {
            get;
            set;
        }

        public string RoleName
        {
            get;
            set;
        }

        public float m_ExtraJumpingLimit
        {
            get;
            set;
        }

        public float m_MovePower
        {
            get;
            set;
        }

        public float m_WalkPower
        {
            get;
            set;
        }

        public float m_StandardRunVelocity
        {
            get;
            set;
        }

        public float m_MinStepVelocity
        {
            get;
            set;
        }

        public float m_StandardClimbVelocity
        {
            get;
            set;
        }

        public float m_MinClimbVelocity
        {
            get;
            set;
        }

        public float m_FloatMovePow
        {
            get;
            set;
        }

        public float m_JumpPower
        {
            get;
            set;
        }

        public float m_JumpPrepareTime
        {
            get;
            set;
        }

        public float m_ClimbForce
        {
            get;
            set;
        }

        public float m_RopeMoveForce
        {
            get;
            set;
        }

        public float m_MaxWallJumpDelay
        {
            get;
            set;
        }

        public float m_LeaveHoldingDelay
        {
            get;
            set;
        }

        public bool m_IsIngoreBackAndDown
        {
            get;
            set;
        }

        /// <summary>
        /// Nothing here checks this value against any status list; whatever integer is assigned is
        /// kept unchanged.
        /// </summary>
        public int m_DeadStatusID
        {
            get;
            set;
        }
    }
}
