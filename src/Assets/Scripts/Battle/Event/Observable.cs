using System;

namespace Assets.Scripts.Battle.Event
{
    /// <summary>
    /// 利用Event模式來實作廣播模式
    /// 這個物件可以發送不同的事件出去，並且跟聽者溝通資訊
    /// </summary>
    public class Observable
    {
        //命名為handler
        public EventHandler handler;

        /// <summary>
        /// 發送事件給能收的聽者
        /// </summary>
        /// <param name="ob"></param>
        /// <param name="args"></param>
        public void notify(Object ob, EventArgs args = null)
        {
            // With no subscribers the handler is null, so the event is silently dropped instead of
            // throwing.
            if (handler != null)
            {
                //發送事件
                handler(ob, args);
            }
        }
    }
}
