using System;
using System.ServiceModel;
using Calvinia.Contracts.Public;

namespace Calvinia.Contracts.Class
{
    public partial class CalviniaDataLink
    {

        /// <summary>
        /// Opens a new channel factory for each call, runs the call and closes the factory before
        /// returning the result; a call that throws aborts the factory.
        /// </summary>
        private TReturn UseService<TReturn>(Func<IService, TReturn> func)
        {
            try
            {
                var cf = new ChannelFactory<IService>(serverLink);
                var t = cf.CreateChannel();
                TReturn rst;
                try
                {
                    rst = func.Invoke(t);
                }
                catch
                {
                    cf.Abort();
                    throw;
                }
                try
                {
                    // A failed close falls back to Abort so the factory is not left half-open and
                    // the result is still returned.
                    cf.Close();
                }
                catch
                {
                    cf.Abort();
                }
                return rst;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Same as the generic form but with no result; here the channel is closed and then the
        /// factory, and both are aborted if closing fails.
        /// </summary>
        private void UseService(Action<IService> action)
        {
            var cf = new ChannelFactory<IService>(serverLink);
            var t = cf.CreateChannel();
            try
            {
                action.Invoke(t);
            }
            catch
            {
                cf.Abort();
                throw;
            }
            try
            {
                ((IClientChannel)t).Close();
                cf.Close();
            }
            catch
            {
                ((IClientChannel)t).Abort();
                cf.Abort();
            }
        }


    }
}
