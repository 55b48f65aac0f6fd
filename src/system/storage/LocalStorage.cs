using ui.x.prop;

namespace system.storage {
    /// <summary>
    /// Settings the client keeps on the device. Only the language code is here so far; it picks the
    /// localization file (L.InitLocal, L.SetLanguage).
    /// </summary>
    public static class LocalStorage {
        public static readonly AVar<string> Language = new AVar<string>("en");
    }
}
