/*
 * Pairs an after-attack event kind with an optional payload, such as a unit or an item, that the
 * handler reads back when it runs.
 */
namespace AssemblyCSharp
{
    public class AfterEventItem
    {
        private E_ATTACKAFTER m_eAfterState;
        private object m_pOption;

        public AfterEventItem(E_ATTACKAFTER eAfterState, object obj){
            m_eAfterState = eAfterState;
            m_pOption = obj;
        }
        public E_ATTACKAFTER EState{
            get{ return m_eAfterState; }
        }
        public object GetOption(){
            return m_pOption;
        }
    }
}
