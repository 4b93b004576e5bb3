/*
 * Creates one DaoSession and passes that same session to every helper built by its Create methods,
 * so those helpers share the session and the transactions begun on it. Dispose closes the session;
 * helpers created earlier still hold a reference to it.
 */
using System;
using TorleTec.DB.Dao;

namespace TorleTec.Core.Helper
{
    public class HelperCenter : IDisposable
    {
        /// <summary>
        /// Shared by every helper returned from the Create methods; none of them opens a session of
        /// its own.
        /// </summary>
        private readonly DaoSession session;

        public HelperCenter()
        {
            session = new DaoSession();
        }

        public AdHelper CreateAdHelper()
        {
            return new AdHelper(session);
        }

        public FirmwareHelper CreateFirmwareHelper()
        {
            return new FirmwareHelper(session);
        }

        public InterruptHelper CreateInterruptHelper()
        {
            return new InterruptHelper(session);
        }

        public LogoWarnHelper CreateLogoWarnHelper()
        {
            return new LogoWarnHelper(session);
        }

        public ProgramHelper CreateProgramHelper()
        {
            return new ProgramHelper(session);
        }

        public ScreenHelper CreateScreenHelper()
        {
            return new ScreenHelper(session);
        }

        public void Dispose()
        {
            session.Close();
        }
    }
}
