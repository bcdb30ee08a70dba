namespace TrafficRacerUtility
{
    public static class UtilityMethods
    {
        //linear map of value from [inMin, inMax] to [outMin, outMax]
        public static float getMappedValue(float value, float inMin, float inMax, float outMin, float outMax)
        {
            if (inMax == inMin)
            {
                return outMin;
            }

            return outMin + (value - inMin) * (outMax - outMin) / (inMax - inMin);
        }
    }
}
