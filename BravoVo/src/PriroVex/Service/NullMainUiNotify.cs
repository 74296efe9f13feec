/*
 * Do-nothing implementation of IMainUiNotify: every callback returns immediately, so code that
 * needs a notifier can use the shared Instance when no main window is listening.
 */
using PriroVex.Service;

namespace PriroVex.Service
{
    public class NullMainUiNotify : IMainUiNotify
    {
        private static NullMainUiNotify _instance;
        private NullMainUiNotify()
        { 
        
        }
        
        public void OnInternetUnAvalibale()
        {
        }

        public void OnInternetAvaliable()
        {
        }

        public static NullMainUiNotify Instance { get

            {
                if (_instance == null)
                {
                    _instance = new NullMainUiNotify();
                }
                return _instance;
            } 
        }

        public void OnRefreshAsyncStatus(bool success, string extraMsg)
        {
        }
    }
}
