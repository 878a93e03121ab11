namespace MotionIntegrator
{
    /// <summary>
    /// 表示言語
    /// </summary>
    public enum Language
    {
        en,
        ja
    }
}
