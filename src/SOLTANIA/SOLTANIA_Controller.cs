/*
 * A PureMVC Controller subclass whose Instance lazily creates one shared controller behind
 * double-checked locking and binds it to SOLTANIA_View. OnDestroy clears the static instance, so
 * the next Instance access builds a new one.
 */
namespace SOLTANIA
{
	public class SOLTANIA_Controller : PureMVC.Core.Controller
	{
        public SOLTANIA_Controller()
        {
            
        }

		protected override void InitializeController()
		{
            m_view = SOLTANIA_View.Instance;	
		}

		public void OnDestroy()
		{
            PureMVC.Core.Controller.m_instance = null;
		}

		public new static PureMVC.Interfaces.IController Instance
		{
			get
			{
                if (m_instance == null)
				{
					lock (m_staticSyncRoot)
					{
                        if (m_instance == null)
                            m_instance = new SOLTANIA_Controller();
					}                    
				}
                return m_instance;
			}
		}
	}
}
