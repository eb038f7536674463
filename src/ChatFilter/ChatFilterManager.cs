/*
 * Runs chat filters on an outgoing message in ascending FilterLevel order and stops at the first
 * one that rejects it. The constructor scans all loaded assemblies for classes implementing
 * IChatFilter and creates one instance of each. If any exception occurs during discovery, the
 * manager stays uninitialised, and then every message passes.
 */
using System;
using PureMVC.Patterns;
using System.Linq;
using System.Reflection;

namespace ChatFilter
{
    public class ChatFilterManager : BaseSingleton<ChatFilterManager>
    {
        private readonly IChatFilter[] filters;
        private readonly bool initSuccess;

        public ChatFilterManager()
        {
            try
            {
                var fTypes = AppDomain.CurrentDomain.GetAssemblies()
                    .SelectMany(a => a.GetTypes().Where(t => t.GetInterfaces().Contains(typeof(IChatFilter))))
                    .ToArray();
                filters = new IChatFilter[fTypes.Length];
                for (int i = 0; i < filters.Length; i++)
                {
                    filters[i] = fTypes[i].Assembly.CreateInstance(fTypes[i].FullName) as IChatFilter;     
                }
                // With this ordering, TimeIntervalFilter (level 0) runs before LevelChatFilter
                // (int.MaxValue).
                filters = filters.OrderBy(x => x.FilterLevel).ToArray();
                initSuccess = true;                
            }
            catch
            {
                filters = null;
                initSuccess = false;
            }
        }

        public bool ChatFilter(ref string res)
        {
            if(!initSuccess)
            {
                return true;
            }
            for(int i =0;i<filters.Length;i++)
            {
                // The text is passed by ref, so a later filter sees any change an earlier one
                // made.
                if (!filters[i].Filter(ref res))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
