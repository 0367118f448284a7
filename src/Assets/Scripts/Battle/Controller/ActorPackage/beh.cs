namespace Assets.Scripts.Battle.Controller.ActorPackage
{
    /// <summary>
    /// An object paired with its distance, for picking the nearest one in a query.
    /// </summary>
    public class beh<TObj, TDist>
    {
        public TObj obj;
        public TDist dist;

        public beh(TObj obj, TDist dist)
        {
            this.obj = obj;
            this.dist = dist;
        }
    }
}
