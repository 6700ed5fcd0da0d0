/*
 * Data holders: a versioned save wraps an array of entries, each with per-platform IDs, a value
 * and a type.
 */
namespace ElmeNex.HeadSoccer.Social.Gaming {
    public class SocialGamingSave {
        public int version;
        public SocialGamingConfig[] socialGamingConfig;
    }

    public class SocialGamingConfig {
        public string commonName;
        public string googleID;
        public string iosID;
        public long value;
        public bool isIncremental;
        public string type;
    }
}
