/*
 * Keeps pending deliveries in a single PlayerPrefs string with one tab-separated line per
 * delivery. Each public method loads that string again and rewrites it when the list changes, so
 * nothing is held in memory between calls. A delivery reaches the owned counts either when it
 * falls due in Update or early through RemoveNextDelivery. In both cases GlobalData.AddPart is
 * called, which reads PartCount, which calls Update again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// Pending deliveries of parts and tools, by name, timed on the device clock (local time).
    /// They are kept in PlayerPrefs as one line each: name, arrival, quantity.
    /// </summary>
    public static class DeliveryData
    {
        private const string KEY = "deliveries";

        private class Delivery
        {
            public string name;
            public DateTime arrival;
            public int quantity;
        }

        public static void AddDelivery(string name, DateTime arrival, int quantity)
        {
            var deliveries = Load();
            deliveries.Add(new Delivery { name = name, arrival = arrival, quantity = quantity });
            Save(deliveries);
        }

        public static bool HasDelivery(string name)
        {
            return Load().Any(d => d.name == name);
        }

        /// <summary>
        /// Arrival of the earliest pending delivery of that name; DateTime.MaxValue when none.
        /// </summary>
        public static DateTime GetNextDeliveryTime(string name)
        {
            var next = Next(Load(), name);
            return next != null ? next.arrival : DateTime.MaxValue;
        }

        /// <summary>
        /// Delivers the earliest pending delivery of that name now.
        /// </summary>
        public static void RemoveNextDelivery(string name)
        {
            var deliveries = Load();
            var next = Next(deliveries, name);
            if (next == null)
            {
                return;
            }
            deliveries.Remove(next);
            Save(deliveries);
            // AddPart comes after Save, so the nested Update that AddPart triggers no longer finds
            // this delivery.
            GlobalData.AddPart(next.name, next.quantity);
        }

        /// <summary>
        /// Moves every delivery that is due into the owned counts.
        /// </summary>
        public static void Update()
        {
            var deliveries = Load();
            var now = DateTime.Now;
            var due = deliveries.Where(d => d.arrival <= now).ToList();
            if (due.Count == 0)
            {
                return;
            }
            // The rest must be saved before AddPart. AddPart calls PartCount, which calls Update
            // again, and with the due deliveries still stored that call would add them again and
            // recurse. Except works by reference here because the due items are the same objects
            // as in the list.
            Save(deliveries.Except(due).ToList());
            foreach (var delivery in due)
            {
                GlobalData.AddPart(delivery.name, delivery.quantity);
            }
        }

        private static Delivery Next(List<Delivery> deliveries, string name)
        {
            Delivery next = null;
            foreach (var delivery in deliveries)
            {
                // A strict comparison means the first stored of two deliveries with the same
                // arrival wins.
                if (delivery.name == name && (next == null || delivery.arrival < next.arrival))
                {
                    next = delivery;
                }
            }
            return next;
        }

        private static List<Delivery> Load()
        {
            var deliveries = new List<Delivery>();
            foreach (var line in PlayerPrefs.GetString(KEY, string.Empty).Split('\n'))
            {
                var fields = line.Split('\t');
                // Lines without exactly three fields are skipped. An empty or missing key splits
                // into one empty line, which gives an empty list.
                if (fields.Length == 3)
                {
                    deliveries.Add(new Delivery
                    {
                        name = fields[0],
                        arrival = DateTime.FromBinary(long.Parse(fields[1], CultureInfo.InvariantCulture)),
                        quantity = int.Parse(fields[2], CultureInfo.InvariantCulture)
                    });
                }
            }
            return deliveries;
        }

        private static void Save(List<Delivery> deliveries)
        {
            // ToBinary stores the ticks together with the DateTime's Kind, which FromBinary in
            // Load restores. The invariant culture keeps the numbers as plain digits on any device
            // locale.
            var lines = deliveries.Select(d => d.name + "\t" + d.arrival.ToBinary().ToString(CultureInfo.InvariantCulture) + "\t" + d.quantity.ToString(CultureInfo.InvariantCulture));
            PlayerPrefs.SetString(KEY, string.Join("\n", lines.ToArray()));
        }
    }
}
