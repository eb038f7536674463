/*
 * A PureMVC Model subclass with a lazily created, lock-guarded shared instance. OnDestroy nulls
 * the static so the next Instance access creates a fresh model.
 */
namespace SOLTANIA
{
	public class SOLTANIA_Model : PureMVC.Core.Model
	{
        public SOLTANIA_Model()
        {
            
        }

		public void OnDestroy()
		{
            PureMVC.Core.Model.m_instance = null;
		}

		public new static PureMVC.Interfaces.IModel Instance
		{
			get
			{
                if (m_instance == null)
				{
					lock (m_staticSyncRoot)
					{
                        if (m_instance == null)
                            m_instance = new SOLTANIA_Model();
					}                    
				}
                return m_instance;
			}
		}
	}
}
