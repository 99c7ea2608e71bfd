namespace IcePuzzle
{
    /// <summary>
    /// 一个 Dialogs 配置 array对象  用于启动时，配置读取 （一条剧情，，详情在 根据ID决定 在可视化文件里查找）
    /// </summary>
    public class ConfigDialogData
    {
        /// <summary>
        /// Dialogs 配置ID
        /// </summary>
        public int m_Id;

        /// <summary>
        /// 谁的剧情
        /// </summary>
        public eTriRole m_TriRole;

        /// <summary>
        /// 对话的文本中文（自己配）
        /// </summary>
        public string m_DialogText_CN;
        /// <summary>
        /// 对话的文本英文（自己配）
        /// </summary>
        public string m_DialogText_EN;


        /// <summary>
        /// Both language texts are stored, and the one shown is chosen by language at display time.
        /// </summary>
        public ConfigDialogData(int id,eTriRole roleid, string cn, string en)
        {
            this.m_Id = id;
            this.m_TriRole = roleid;
            this.m_DialogText_CN = cn;
            this.m_DialogText_EN = en;
        }


        /// <summary>
        /// The parameterless constructor leaves every field at its default value, including null
        /// texts.
        /// </summary>
        public ConfigDialogData()
        {
        }
    }
}
