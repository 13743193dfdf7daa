/*
 * Pairs an effect name with a camera number, both set once by the constructor.
 */
namespace AssemblyCSharp
{
    public class Effect2Data
    {
        public string m_effectName;

        public int m_dwCameraNum;

        public Effect2Data(string sName, int dwCameraNum)
        {
            m_effectName = sName;
            m_dwCameraNum = dwCameraNum;
        }
    }
}
