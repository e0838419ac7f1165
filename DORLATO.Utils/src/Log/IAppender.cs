/*
 * Describes a log output target by kind, name, tag and level, and writes one text line to it.
 */
namespace DORLATO.Utils.Log
{
    public interface IAppender
    {
        AppenderType AppType
        {
            get;
            set;
        }

        string Name
        {
            get;
            set;
        }

        string Tag
        {
            get;
            set;
        }

        LOG_LEVEL Priority
        {
            get;
            set;
        }

        void WriteLine(string line);
    }
}
