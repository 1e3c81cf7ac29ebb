/*
 * Enum with a single member, MangerService, whose value is 1.
 */
namespace Mongo.ErrorLog
{
    public enum ServiceErrorLogTypeEnum
    {
        MangerService = 1
    }
}
