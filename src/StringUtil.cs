/*
 * Formats numbers for display: whole numbers with thousands grouping, and a count of seconds as
 * h:mm:ss or m:ss clock text.
 */
using UnityEngine;

using System;
public class StringUtil {
	public static string FormatNumberWithCommas(float number) {
		return string.Format("{0:n0}", number);
	}

	public static string FormatSecsToTime(int seconds) {
		//get hours
		int hours = seconds/3600;
		seconds-=hours*3600;
		//get minutes
		int minutes = seconds / 60;
		seconds-=minutes*60;

		//return string
		if(hours > 0) {
			return String.Format("{0:D2}:{1:D2}:{2:D2}", hours, minutes, seconds);
		} else {
			if(minutes >= 10) {
				return String.Format("{0:D2}:{1:D2}", minutes, seconds);
			} else {
				// Under ten minutes the minute has no leading zero, e.g. 125 seconds gives 2:05.
				return String.Format("{0:D1}:{1:D2}", minutes, seconds);
			}
		}
	}
}
