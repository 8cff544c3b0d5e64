/*
 * Reports network reachability as the string "Connected" or "NoConnection", based on the
 * Connectivity plugin's IsConnected flag. Any exception raised while checking also ends in
 * "NoConnection". The method awaits nothing, so it completes synchronously.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;

namespace SeldeRa.Services
{
    public class ConnectionCheck_Service
    {


        public async Task<string> ConectionCheck()
        {
            
                string isOnline;

                var bandwidths = "Bandwidths: ";
                foreach (var band in CrossConnectivity.Current.Bandwidths)
                    bandwidths += band.ToString() + ", ";

                var connectionTypes = "ConnectionTypes:  ";
                foreach (var conn in CrossConnectivity.Current.ConnectionTypes)
                    connectionTypes += conn.ToString() + ", ";

                try
                {

                    // IsConnected is the only value that decides the result.
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        isOnline = "Connected";
                    }
                    else
                    {
                        isOnline = "NoConnection";
                    }

                    if (isOnline == "NoConnection")
                    {
                        try
                        {
                            
                            return "NoConnection";
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                    else if (isOnline == "Connected")
                    {
                        return "Connected";
                    }

                }
                catch (Exception exp)
                {

                }
            // This is reached only when an exception was caught above.
            return "NoConnection";
        }
    }
}
