namespace Calririx.Common
{
    public enum AsyncProcessingMode
    {
        Thread,
        ThreadPool,
    }
}
