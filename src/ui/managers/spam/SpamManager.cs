namespace ui.managers.spam
{
    public static class SpamManager
    {
        public static void MetaTrigger()
        {
        }
    }
}
