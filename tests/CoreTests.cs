/*
 * Tests of the scheduling core. They check the slot arithmetic of Time, then run one tick of the
 * Core program and one of CoreService through reflection against the database named by the "Core"
 * connection string. The Tick helper inserts packets, options and articles tagged for this run and
 * invokes the private timer_Elapsed handler. It then checks the outbox rows, the options'
 * last_update values and that lastMinuteId moved on to the next slot.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceProcess;
using CoreLib;
using Utils;
using Xunit;

public class CoreTests
{
    /// <summary>
    /// Selects private instance members, which is how the tests reach the fields they set and the
    /// handlers they invoke.
    /// </summary>
    const BindingFlags Member = BindingFlags.Instance | BindingFlags.NonPublic;

    [Fact]
    public void IsBetweenHoldsBothEndsOfTheSlot()
    {
        Assert.True(Time.isBetween(10, 10, 15));
        Assert.True(Time.isBetween(15, 10, 15));
        Assert.False(Time.isBetween(9, 10, 15));
        Assert.False(Time.isBetween(16, 10, 15));
    }

    [Fact]
    public void LastMinuteIdIsTheSlotOfTheCurrentMinute()
    {
        int minute = DateTime.Now.Minute;
        int slot = Time.Get_LastMinuteId(5);
        // The minute is read again so that crossing a minute boundary during the call skips the
        // check instead of failing it.
        if (DateTime.Now.Minute == minute)
            Assert.Equal(minute / 5 + 1, slot);
    }

    [Fact]
    public void CoreTickSendsThisSlotsPacketsWithNewArticles()
    {
        var program = Activator.CreateInstance(Assembly.Load("Core").GetType("Core.Program"));
        var db = new dbObject();
        db.Open();
        program.GetType().GetField("_db", Member).SetValue(program, db);
        // Tick reads lastMinuteId back to choose the slot of its due packet, so it is set to the
        // current slot first.
        program.GetType().GetField("lastMinuteId", Member).SetValue(program, Time.Get_LastMinuteId(5));

        Tick(program, db);
        db.Close();
    }

    [Fact]
    public void ServiceStartsTicksAndStops()
    {
        string log = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        // Points the event log at a fresh temp folder so the start and stop entries can be read
        // back from its .log files.
        Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + log);
        var service = new CoreService.CoreService();
        Assert.True(service.CanPauseAndContinue);
        // OnStart and OnStop are protected members of ServiceBase, so they are reached by
        // reflection; OnStart gets an empty argument list.
        typeof(ServiceBase).GetMethod("OnStart", Member).Invoke(service, new object[] { new string[0] });
        var db = (dbObject)typeof(CoreService.CoreService).GetField("_db", Member).GetValue(service);

        Tick(service, db);
        typeof(ServiceBase).GetMethod("OnStop", Member).Invoke(service, null);
        string entries = string.Join("", Directory.GetFiles(log, "*.log", SearchOption.AllDirectories).Select(File.ReadAllText));
        Assert.Contains("Core service started", entries);
        Assert.Contains("Core service stopped", entries);
    }

    // One tick against rows of this run: packet "due" of this slot with two options, one with new
    // articles; "later", of the next slot; "stale", of this slot with no article after its last update.
    static void Tick(object program, dbObject db)
    {
        DateTime now = DateTime.Now;
        int slot = (int)program.GetType().GetField("lastMinuteId", Member).GetValue(program);
        // Slots wrap after 12: slot 12 gives 1 and slot 3 gives 4.
        int next = slot % 12 + 1;
        // An 8-character run tag keeps this run's names and categories apart from rows left by
        // earlier runs.
        string run = Guid.NewGuid().ToString("N").Substring(0, 8);
        int due = Packet(db, "due " + run, now.Hour, slot);
        int later = Packet(db, "later " + run, now.Hour, next);
        int stale = Packet(db, "stale " + run, now.Hour, slot);
        int news = Option(db, due, "news " + run, now.AddHours(-1));
        int weather = Option(db, due, "weather " + run, now.AddHours(-1));
        Option(db, later, "news " + run, now.AddHours(-1));
        Option(db, stale, "sport " + run, now.AddMinutes(-30));
        // The articles are inserted out of order, but the expected body lists "first" before
        // "second". "old", published two hours ago, is earlier than the option's last update one
        // hour ago, so it is left out.
        Article(db, "news " + run, "second", now.AddMinutes(-10));
        Article(db, "news " + run, "first", now.AddMinutes(-20));
        Article(db, "news " + run, "old", now.AddHours(-2));
        // The stale packet's only article predates its option's last update, so it is expected to
        // get no outbox row.
        Article(db, "sport " + run, "before the last update", now.AddMinutes(-40));

        // The handler is invoked with a null sender and null event args.
        program.GetType().GetMethod("timer_Elapsed", Member).Invoke(program, new object[] { null, null });

        DataTable sent = db.Select("SELECT packet_id, body FROM outbox WHERE packet_id IN (@p0, @p1, @p2)", due, later, stale);
        Assert.Equal(due, (int)((DataRow)Assert.Single(sent.Rows))["packet_id"]);
        Assert.Equal("due " + run + "\nnews " + run + "\n- first\n- second\n", sent.Rows[0]["body"]);
        // The news option, which had articles, is expected to reach a last_update of at least now;
        // weather, which had none, keeps its earlier value.
        Assert.True((DateTime)db.Select("SELECT last_update FROM options WHERE id = @p0", news).Rows[0][0] >= now);
        Assert.True((DateTime)db.Select("SELECT last_update FROM options WHERE id = @p0", weather).Rows[0][0] < now);
        // After the tick, lastMinuteId is expected to hold the next slot.
        Assert.Equal(next, program.GetType().GetField("lastMinuteId", Member).GetValue(program));
    }

    static int Packet(dbObject db, string name, int hour, int slot)
    {
        return (int)db.Select("INSERT INTO packets (name, send_hour, send_minute_id) VALUES (@p0, @p1, @p2) RETURNING id", name, hour, slot).Rows[0][0];
    }

    static int Option(dbObject db, int packet, string category, DateTime lastUpdate)
    {
        return (int)db.Select("INSERT INTO options (packet_id, category, last_update) VALUES (@p0, @p1, @p2) RETURNING id", packet, category, lastUpdate).Rows[0][0];
    }

    static void Article(dbObject db, string category, string title, DateTime published)
    {
        db.Execute("INSERT INTO articles (category, title, published) VALUES (@p0, @p1, @p2)", category, title, published);
    }
}
