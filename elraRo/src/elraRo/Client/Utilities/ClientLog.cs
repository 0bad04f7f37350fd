using System;
using System.Text;
using System.IO;

namespace elraRo.Client.Utilities
{
    public class ClientLog
    {
        public static bool DoLogging
        {
            get;
            set;
        }

        public static void LogException( Exception ex )
        {
            Log( ex, null );
        }

        public static void LogUnhandledException( Exception ex )
        {
            Log( ex, "************   UNHANDLED ************" );
        }

        static void Log( Exception ex, string extraInfo )
        {
#if DEBUG
            const bool doLogging = true;
#else
            const bool doLogging = false;
#endif
            if( !doLogging && !ClientLog.DoLogging )
                return;

            try
            {
                StringBuilder infoBuilder = new StringBuilder();
                infoBuilder.AppendLine( DateTime.Now.ToString( "s" ) );
                if( !String.IsNullOrEmpty( extraInfo ) )
                {
                    infoBuilder.AppendLine();
                    infoBuilder.AppendLine( extraInfo );
                    infoBuilder.AppendLine();
                }

                while( ex != null )
                {
                    infoBuilder.AppendFormat( "{0}\n\n", ex.ToString() );
                    ex = ex.InnerException;
                }
                infoBuilder.AppendLine();
                infoBuilder.AppendLine( String.Empty.PadRight( 200, '*' ) );
                infoBuilder.AppendLine();
                infoBuilder.AppendLine();

                String path = "ContentExplorerClientLog_" + DateTime.Now.ToString( "yyyyMMdd" ) + ".txt";
                path = Path.Combine( Environment.GetEnvironmentVariable( "TEMP" ), path );
                File.AppendAllText( path, infoBuilder.ToString() );
            }
            catch
            {
            }
        }

    }
}
