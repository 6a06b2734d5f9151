/*
 * Queues tickets for processing one at a time and keeps them in a binary file under the persistent
 * data path. A caller takes the next ticket with ProcessNextTicket. When done it either discards
 * the ticket or passes it back to QueueTicket to wait again. The saved file holds processing and
 * waiting tickets together, and on load all of them come back as waiting.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using UnityEngine;

using PlayFab;
using PlayFab.ClientModels;

public class PlayFabTicketQueue {

	const int processingTicketLimit = 1;

	List<PlayFabTicket> waitingTickets = new List<PlayFabTicket>();
	List<PlayFabTicket> processingTickets = new List<PlayFabTicket>();

	public PlayFabTicketQueue() {
		LoadTickets();
	}

	public void QueueTicket(PlayFabTicket ticket)
	{
		waitingTickets.Add(ticket);
		
		// Only save if it isn't being processed, because it's just going to be removed again afterwards anyway
		if(processingTickets.Contains(ticket) == false) {
			SaveTickets();
		} else {
			// A ticket returned from processing moves to the end of the waiting list. The file is
			// left alone because it already holds that ticket.
			processingTickets.Remove(ticket);
		}
	}

	public bool ReadyToProcessNextTicket()
	{
		// With processingTicketLimit at 1, nothing new is handed out while one ticket is in
		// flight.
		if(processingTickets.Count >= processingTicketLimit) {
			return false;
		}
		
		if(waitingTickets.Count == 0) {
			return false;
		}
		
		return true;
	}

	public PlayFabTicket ProcessNextTicket()
	{
		if(ReadyToProcessNextTicket() == false) {
			return null;
		}
		
		// Tickets leave in first-in, first-out order.
		PlayFabTicket ticket = waitingTickets[0];
		waitingTickets.RemoveAt(0);
		processingTickets.Add(ticket);
		return ticket;
	}

	public void DiscardTicket(PlayFabTicket ticket)
	{
		// The ticket is removed from both lists, so this works whichever state it is in.
		processingTickets.Remove(ticket);
		waitingTickets.Remove(ticket);
		SaveTickets();
	}

	public int TotalTicketsWaiting()
	{
		return waitingTickets.Count;
	}

	public int TotalTicketsBeingProcessed()
	{
		return processingTickets.Count;
	}

	string TicketsFilePath
	{
		get{
			return Application.persistentDataPath + "/vc.tickets";
		}
	}

	void SaveTickets()
	{
		var mergedUp = new List<PlayFabTicket>();
		mergedUp.AddRange(processingTickets);
		mergedUp.AddRange(waitingTickets);

		FileStream fs = File.Create(TicketsFilePath);
		if(fs != null)
		{
			var biFo = new BinaryFormatter();
			biFo.Serialize(fs, mergedUp);
			fs.Close();
		}
	}

	void LoadTickets()
	{
		if (File.Exists(TicketsFilePath) == false) {
			return;
		}

		FileStream fs = File.Open(TicketsFilePath, FileMode.Open);
		if(fs != null)
		{
			var biFo = new BinaryFormatter();
			// Only allow the ticket types to be restored from the cache file
			biFo.Binder = new TicketSerializationBinder();
			List<PlayFabTicket> loadedTickets = null;
			try {
				loadedTickets = biFo.Deserialize(fs) as List<PlayFabTicket>;
			} catch {
				// An unreadable file, or one holding a type the binder rejects, is logged and
				// leaves the queue empty.
				Debug.LogError("Failed to load cached tickets");
			}
			fs.Close();
			
			if(loadedTickets != null) {
				waitingTickets = loadedTickets;
			}
		}
	}

	class TicketSerializationBinder : SerializationBinder
	{
		static readonly Type[] allowedTypes = {
			typeof(List<PlayFabTicket>),
			typeof(PlayFabTicket[]),
			typeof(PlayFabTicket),
			typeof(PlayFabReceiptTicket),
			typeof(PlayFabRewardedVideoTicket),
			typeof(PlayFabOfferWallTicket)
		};

		public override Type BindToType(string assemblyName, string typeName)
		{
			foreach(var allowed in allowedTypes) {
				if(allowed.FullName == typeName) {
					return allowed;
				}
			}
			throw new SerializationException("Unexpected type in cached tickets: " + typeName);
		}
	}
}
