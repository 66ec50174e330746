/*
 * Runs a one-minute timer that, in each five-minute slot of the hour, loads packets, their options
 * and each option's articles through one shared database object, updates each option, then sends
 * the packets. A slot counter picks which slot the next tick may handle. Start opens the database
 * object before enabling the timer, since every tick uses it.
 */
using System;
using Utils;
using CoreLib;
using News;

namespace Core
{
    class Program
    {
        System.Timers.Timer timer = new System.Timers.Timer();
        const int checkTime = 1;//1 minute
        const int interval = 5;//5 minutes
        int lastMinuteId = 1;
        dbObject _db=null;
        private void timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            DateTime dNow = DateTime.Now;
            // Acts only when the minute lies in the counter's slot: counter 3 covers minutes 10 to
            // 15.
            if (Time.isBetween(dNow.Minute, (lastMinuteId - 1) * interval, lastMinuteId * interval))
            {
                Time tCurrent = new Time(dNow, lastMinuteId);
                // Cycles the counter through 1 to 12: 12 % 12 + 1 = 1.
                lastMinuteId = lastMinuteId % (60 / interval) + 1;

                Packets objPackets = new Packets();
                objPackets.Load(ref _db, tCurrent);
                
                foreach (Packet objPacket in objPackets)
                {
                    objPacket.Options = new Options();
                    objPacket.Options.Load(ref _db, objPacket);
                    foreach (Option objOption in objPacket.Options)
                    {
                        objOption.Articles = new Articles();
                        objOption.Articles.Load(ref _db, objOption);
                        objOption.Update(ref _db, dNow);
                    }
                }
                objPackets.Send(ref _db);
            }
        }
        public void Start()
        {
            lastMinuteId = Time.Get_LastMinuteId(interval);
            _db = new dbObject();
            _db.Open();
            timer.Elapsed += new System.Timers.ElapsedEventHandler(timer_Elapsed);
            timer.Interval = 1000 * 60 * checkTime;//mill second
            timer.Enabled = true;
            // Keeps the process alive while the timer fires on pool threads.
            while (true) {}
        }

        static void Main(string[] args)
        {
            Program prog = new Program();
            prog.Start();
        }
    }
}
