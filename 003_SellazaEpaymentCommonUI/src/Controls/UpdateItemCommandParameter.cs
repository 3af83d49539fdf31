namespace Sellaza.Epayment.Common.UI.Controls
{
    /// <summary>
    /// 更新数据项命令参数
    /// </summary>
    public class UpdateItemCommandParameter
    {
        /// <summary>
        /// 最新数值
        /// </summary>
        public object NewItem;
        /// <summary>
        /// 旧的数值
        /// </summary>
        public string OldValue;
    }
}
