/*
 * Serializable record of eleven public double fields, one per camp type slot, with no logic of its
 * own.
 */
using System;

namespace Assets.Scripts.Model.InstanceModel
{
    [Serializable]
    public class IMCampFavorability
    {
        public IMCampFavorability() {}
        public double campType;
        public double campType1;
        public double campType2;
        public double campType3;
        public double campType4;
        public double campType5;
        public double campType6;
        public double campType7;
        public double campType8;
        public double campType9;
        public double campType10;
    }
}
