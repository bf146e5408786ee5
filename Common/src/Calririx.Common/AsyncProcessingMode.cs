/*
 * Two options for where asynchronous processing runs: SingleThread or ThreadPool.
 */
namespace Calririx.Common
{
    public enum AsyncProcessingMode
    {
        SingleThread,
        ThreadPool,
    }
}
