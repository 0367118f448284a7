/*
 * Event data for sync notifications. GetInstance wraps the given objects in a new instance, which
 * is also stored in a static field, and ToString shows the first element. When called with one
 * object array, that array itself becomes model: SyncActionController passes four items,
 * CoBattleModel two.
 */
using System;

namespace Assets.Scripts.CoBattle.Event
{
    public class SyncEventArgs : EventArgs
    {
        private static SyncEventArgs instance=null;
        //cmdTarget,[command,json]
        public object[] model;

        public static SyncEventArgs GetInstance(params object[] model)
        {
            instance = new SyncEventArgs();
            instance.model=model;
            return instance;
        }

        public override string ToString()
        {
            if (model == null) return base.ToString();
            return model[0].ToString();
        }
    }
}
