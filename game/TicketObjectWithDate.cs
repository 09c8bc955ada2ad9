/*
 * Limits an action to TicketsInEachPeriod uses every PeriodDayLength days, saved in PlayerPrefs
 * under keys built from UniqueName. Awake loads the stored date and count and clears the count
 * once the period has passed. useTicket records a use, or throws when none remain.
 */
using System;
using UnityEngine;

public class TicketObjectWithDate : MonoBehaviour{
	public string UniqueName;
	public int PeriodDayLength = 1;////////////每隔多少天重置计数
	public int TicketsInEachPeriod = 1;
	private DateTime last_use;
	private int tickets_used;

	private string PPTicketDate{ get { return "Ticket:" + UniqueName; } }
	private string PPTicketCount { get { return "Ticket:" + UniqueName + "USED?"; } }
	
	void Awake()
	{
		string curr_date = DateTime.Now.ToShortDateString();
		try
		{
			last_use = DateTime.Parse(PlayerPrefs.GetString(PPTicketDate, curr_date));
		}
		catch(Exception e)
		{
			// An unparsable stored date falls back to now, so the period restarts from this
			// launch.
			Debug.Log(e.Message);
			Debug.Log("Exception in parsing date: " + PlayerPrefs.GetString(PPTicketDate, "NULL"));
			last_use = DateTime.Now;
		}
		finally
		{
			tickets_used = PlayerPrefs.GetInt(PPTicketCount, 0);
			//发现过期
			if((DateTime.Now - last_use).Days >= PeriodDayLength)
			{	//清零memory
				tickets_used = 0;
				last_use = DateTime.Now;
				PlayerPrefs.SetInt(PPTicketCount, 0);
				PlayerPrefs.SetString(PPTicketDate, last_use.ToShortDateString());
			}
		}
	}
	
	public bool isAvailableToday()
	{
		return tickets_used < TicketsInEachPeriod;
	}
	
	public void useTicket()
	{
		if(isAvailableToday())
		{
			tickets_used++;
			PlayerPrefs.SetInt(PPTicketCount, tickets_used);
			PlayerPrefs.SetString(PPTicketDate, last_use.ToShortDateString());
		}
		else
		{
			throw new System.IndexOutOfRangeException("Ticket is not available, still wanting it!??");
		}
	}
	
	/// <summary>
	/// ResetTickets also restarts the period from now; ResetForCurrentPeriod keeps the stored date.
	/// </summary>
	public void ResetTickets()
	{
		ResetForCurrentPeriod();
		last_use = DateTime.Now;
		PlayerPrefs.SetString(PPTicketDate, last_use.ToShortDateString());
	}
	
	public void ResetForCurrentPeriod()
	{
		tickets_used = 0;//needn't store time
		PlayerPrefs.SetInt(PPTicketCount, 0);
	}
}
