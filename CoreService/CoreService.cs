/*
 * Runs as a Windows service that wakes once a minute and acts only when the clock has entered the
 * current five-minute slot. For that slot it loads packets from one database connection, loads
 * each packet's options and each option's articles, updates every option, then sends the packets.
 * OnStart must run first: it seeds the slot counter, opens the connection and enables the timer.
 * OnStop stops the timer and closes the connection.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceProcess;
using System.Timers;
using Utils;
using CoreLib;
using News;

namespace CoreService
{
    public class CoreService : ServiceBase
    {
        private System.Diagnostics.EventLog eventLog1;
        private System.ComponentModel.IContainer components = null;

        Timer timer = new Timer();
        
        const int checkTime = 1;
        const int interval = 5;
        int lastMinuteId = 1;

        dbObject _db = null;

        public CoreService()
        {
            InitializeComponent();
            if (!System.Diagnostics.EventLog.SourceExists("CoreSource"))
                System.Diagnostics.EventLog.CreateEventSource("CoreSource", "Core");

            eventLog1.Source = "CoreSource";
            eventLog1.Log = "Core";
        }

        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            DateTime now = DateTime.Now;

            // Slot n covers minutes (n-1)*5 to n*5, so with lastMinuteId 3 the check is against
            // minutes 10 to 15.
            if (Time.isBetween(now.Minute, (lastMinuteId - 1) * interval, lastMinuteId * interval))
            {
                Time time = new Time(now, lastMinuteId);
                // Advances the slot cyclically over 60/5 = 12 slots, for example 3 becomes 4 and
                // 12 wraps back to 1.
                lastMinuteId = (lastMinuteId % (60 / interval)) + 1;
                
                Packets packets = new Packets();

                packets.Load(ref _db, time);

                foreach (Packet packet in packets)
                {
                    packet.Options = new Options();
                    packet.Options.Load(ref _db, packet);

                    foreach (Option opt in packet.Options)
                    {
                        opt.Articles = new Articles();
                        opt.Articles.Load(ref _db, opt);

                        opt.Update(ref _db, now);
                    }
                }

                packets.Send(ref _db);
            }
        }

        protected override void OnStart(string[] args)
        {
            eventLog1.WriteEntry("Core service started");

            // Seeds the slot counter before the timer is enabled, so the first tick compares
            // against the current slot.
            lastMinuteId = Time.Get_LastMinuteId(interval);

            _db = new dbObject();
            _db.Open();

            timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
            // 1 * 1000 * 60 = 60000 ms, so the timer fires once a minute.
            timer.Interval = (checkTime * 1000) * 60;
            timer.Enabled = true;
        }

        protected override void OnStop()
        {
            timer.Stop();
            _db.Close();

            eventLog1.WriteEntry("Core service stopped");
        }

        protected override void OnContinue()
        {
            eventLog1.WriteEntry("Core service is continuing in working");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.eventLog1 = new System.Diagnostics.EventLog();
            ((System.ComponentModel.ISupportInitialize)(this.eventLog1)).BeginInit();
            this.ServiceName = "CoreService";
            this.CanPauseAndContinue = true;
            ((System.ComponentModel.ISupportInitialize)(this.eventLog1)).EndInit();
        }
    }
}
