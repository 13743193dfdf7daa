/*
 * Holds two strings, sName and sMikiriSkill, set in that order by the constructor.
 */
using AssemblyCSharp;
namespace AssemblyCSharp {
    public class MikirareSkill {
        public string sName;

        public string sMikiriSkill;

        public MikirareSkill(string s, string s1) {
            this.sName = s;
			this.sMikiriSkill = s1;
		}// end MikirareSkill()
    }
}
