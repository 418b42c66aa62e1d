using System.Windows.Input;

namespace ZenmeRia
{
    /// <summary>
    /// One link of the community popup. WebBtnClick receives URL as its parameter.
    /// </summary>
    public class CommunityModel
    {
        public string Name { get; set; }

        public string TargetFont { get; set; }

        public string URL { get; set; }

        public int Tag { get; set; }

        public ICommand WebBtnClick { get; set; }
    }
}
