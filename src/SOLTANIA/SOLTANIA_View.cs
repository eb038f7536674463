/*
 * A PureMVC View subclass with a lazily created, lock-guarded shared instance. OnDestroy clears it
 * so Instance rebuilds a new view on its next access.
 */
namespace SOLTANIA
{
	public class SOLTANIA_View : PureMVC.Core.View
	{
        public SOLTANIA_View()
        {
            
        }

		public void OnDestroy()
		{
            m_instance = null;
		}

		public new static PureMVC.Interfaces.IView Instance
		{
			get
			{
                if (m_instance == null)
				{
					lock (m_staticSyncRoot)
					{
                        if (m_instance == null)
                            m_instance = new SOLTANIA_View();
					}                    
				}
                return m_instance;
			}
		}
	}
}
