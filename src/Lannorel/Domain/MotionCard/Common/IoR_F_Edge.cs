/*
 * Turns a stream of 0/1 samples for one IO item into one-call edge pulses. Each call to Pls or Plf
 * compares the new sample with the one kept from the previous call. It sets Q true for that call
 * only when the transition matches, then keeps the new sample. IoItem.DefaultIsHighLevel picks the
 * transition: R_Edge reports the change away from the default level, and F_Edge reports the change
 * back to it. Each call locks the instance, so concurrent calls are applied one at a time.
 */
namespace Lannorel.Domain.MotionCard.Common
{
    public class R_Edge
    {
        private R_Edge() { }
        public R_Edge(IotableEditItemInfoStruct ioItem) { IoItem = ioItem; }
        public IotableEditItemInfoStruct IoItem { get; internal set; }

        /// <summary>
        /// Starts at 0 whatever the default, so for a low-default item a first sample of 1 already
        /// pulses: Pls(1) on a fresh instance gives Q true.
        /// </summary>
        private ushort lastSignF = 0;
        public bool Q { get; private set; }
        public  void Pls(ushort sign)
        {
            lock(this)
            {
                if (!IoItem.DefaultIsHighLevel)
                { 
                    if(this.lastSignF ==0 && sign == 1)
                    {
                        Q = true;
                    }
                    else
                    {
                        Q = false;
                    }
                }
                else
                {
                    if (this.lastSignF == 1 && sign == 0)
                    {
                        Q = true;
                    }
                    else
                    {
                        Q = false;
                    }
                }
                 
                // Stored after the comparison, including values other than 0 or 1. Such a value
                // never pulses, and the sample after it cannot pulse either: after 2, neither 1
                // nor 0 gives Q true.
                this.lastSignF = sign;
            }

        }

    }
 
    public class F_Edge
    {
        private F_Edge() { }
        public F_Edge(IotableEditItemInfoStruct ioItem) { IoItem = ioItem; lastSignF = (ushort)(ioItem.DefaultIsHighLevel ? 1 : 0); }
        public IotableEditItemInfoStruct IoItem { get; internal set; }

        /// <summary>
        /// Starts at the default level, so a signal idling there gives no pulse on the first call.
        /// </summary>
        private ushort lastSignF = 0;
        public bool Q { get; private set; }
        public void Plf(ushort sign)
        {
            lock (this)
            {
               
                    if (!IoItem.DefaultIsHighLevel)
                    {
                    if (this.lastSignF == 1 && sign == 0)
                    { 
                        Q = true;
                    }
                    else
                    {
                        Q = false;
                    }
                    }
                    else
                    {
                    if (this.lastSignF == 0 && sign == 1)
                    { 
                        Q = true;
                    }
                    else
                    {
                        Q = false;
                    }
                }
                this.lastSignF = sign;
            }

        }

    }


}
