/*
 * Loads the banner page into the form's browser once on creation, then again on each timer tick,
 * every config.timerBannerInteval milliseconds. TimerStop ends the reloads.
 */
using System;
using System.Timers;

namespace ZalreNex
{
    class TimerBannerCheck
    {
        MainForm form;
        public System.Timers.Timer timer;

        public TimerBannerCheck(MainForm form)
        {
            this.form = form;
            // The first load runs in the constructor, before the timer starts, so the banner does
            // not wait a full interval.
            getBanner();

            timer = new System.Timers.Timer();
            timer.Interval = config.timerBannerInteval;
            timer.Elapsed += new ElapsedEventHandler(BannerCheck);
            timer.SynchronizingObject = form;   // Elapsed on the form's UI thread, which owns the browser
            timer.Start();
        }

        public void TimerStop()
        {
            timer.Stop();
            timer.Close();
        }

        private void BannerCheck(object sender, ElapsedEventArgs e)
        {
            getBanner();
        }

        private void getBanner()
        {
            // rnd is the current time to the second, which makes each reload URL distinct.
            String url = config.admin_url + "banner_proxy.html?rnd=" + functions.getRnd();
            try
            {
                form.banner_webBrowser.Navigate(url);
            }
            catch (Exception e)
            {
                Console.WriteLine("getBanner() Exception : " + e.Message);
            }
        }
    }
}
