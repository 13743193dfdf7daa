/*
 * Think is empty, so this type never builds a CPUAction on its own.
 */
namespace AssemblyCSharp
{
    /// <summary>
    /// 敵側を操作できるように受け入れるAI
    /// </summary>
    public class CpuType_Z : BaseCpuType
    {
        public CpuType_Z(PersonScript p)
            : base(p)
        {
        }

        public override void Think()
        {
        }
    }
}
