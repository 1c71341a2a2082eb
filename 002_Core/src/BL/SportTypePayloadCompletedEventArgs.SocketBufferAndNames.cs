namespace Core.BL
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading;
	using System.Threading.Tasks;

	using Core.BL.Managers;
	using Core.DL;

	/// <summary>
	/// Класс, отвечающий за получение и обработку лайв-событий(сообщений из вебсокет-сервера).
	/// Данный класс также отвечает за получение снэпшотов(т.е. полных обновлений)
	/// </summary>
	public partial class SportTypePayloadCompletedEventArgs : BasePayloadCompletedEventArgs<SportType>
	{
		static SportTypePayloadCompletedEventArgs()
		{
			// The empty delegate means there is always a subscriber to invoke, even before any
			// handler is attached.
			NamesSynchronisedEvent = delegate { };
			// Both semaphores start with a count of 1, so each admits one holder at a time.
			SnapshotRequestingLock = new SemaphoreSlim(1);
			_sl = new SemaphoreSlim(1);
		}

		/// <summary>
		/// Добавление сообщения <paramref name="message"/> в буфер <see cref="WebSocketBuffer"/>
		/// </summary>
		/// <param name="message">Сообщение, пришедшее из веб-сокета</param>
		private void AddToWebSocketBuffer(BetsManager.WebSocketMessageReceivedEventArgs message)
		{
			//Удаляем первый элемент, если буфер переполнен(содержит более 100 сообщений)
			if (WebSocketBuffer.Count > WebSocketBufferSize)
			{
				// When the buffer already holds more than WebSocketBufferSize messages, only the
				// oldest is dropped before the new one is added. With a size of 100, the list
				// reaches 101 and then stays at 101.
				WebSocketBuffer.RemoveAt(0);
			}

			//Добавляем только что полученное сообщение
			WebSocketBuffer.Add(message);
		}

		/// <summary>
		/// Обработка сообщений, полученных из вебсокетов
		/// </summary>
		private void ProcessWebSocketBuffer()
		{
			//Проверяем, что на момент обработки сообщений
			//дата получения не была аннулирована в одном из запросов websocket
			//Filter
			IEnumerable<BetsManager.WebSocketMessageReceivedEventArgs> tempSortedEnumerable = from item in WebSocketBuffer
																				  where item.WebSocketMessageArgs.ModifyDate >= HttpModifyDate
																					&& item.WebSocketMessageArgs.Counter > LastProcessedMessageCounter
																				  select item;
			// Messages are applied in ascending Counter order. Each one moves
			// LastProcessedMessageCounter forward, and applying them out of order would let a
			// later check drop older pending updates.
			tempSortedEnumerable = tempSortedEnumerable.OrderBy(orderBy => orderBy.WebSocketMessageArgs.Counter);

			// The list is built before the loop because the loop changes HttpModifyDate and
			// LastProcessedMessageCounter. The deferred filter reads both values, so it must be
			// captured once here.
			List<BetsManager.WebSocketMessageReceivedEventArgs> tempSortedList = tempSortedEnumerable.ToList();
				if (tempSortedList.Count > 0)
				{
					foreach (var args in tempSortedList)
					{
						/*
							Если в данном сообщении приходят изменения по видом спорта, обновляем их в экземпляре класса
							Именно по видам спорта(main payload)
						*/
						if (args.Sports != null)
							this.MergeSports(args.Sports, true);

						/*
							Если в данном сообщении приходят изменения по главным коэффициентам,
							обновляем их в экземпляре класса 
							Именно по матчам(additional payload)
						*/
						if (args.Mains != null)
							this.MergeMains(args.Mains);

						/*
							Если в данном сообщении приходят изменения по дополнительным коэффициентам,
							обновляем их в экземпляре класса 
							Именно по матчам(additional payload)
						*/
						if (args.Extras != null)
							this.MergeExtras(args.Extras);

						/*
							Обновление дат модификаций
						*/
						this.HttpModifyDate = args.WebSocketMessageArgs.ModifyDate;
						// Processed messages stay in WebSocketBuffer. This counter is what stops
						// them being merged again on the next pass. A message with an equal
						// counter is treated as already processed.
						this.LastProcessedMessageCounter = args.WebSocketMessageArgs.Counter;
					}
				}
		}

		/// <summary>
		/// Метод, устанавливающий <see cref="BasePayloadCompletedEventArgs{T}.isSnapshot"/>
		/// , который показывает пришёл ли snapshot.
		/// </summary>
		/// <param name="isSnapshot">Определитель того, является ли сообщение снэпшотом или обновление</param>
		/// <returns>Данный экземпляр <see cref="SportTypePayloadCompletedEventArgs"/></returns>
		public SportTypePayloadCompletedEventArgs SetIsSnapshot(bool isSnapshot)
		{
			// Returning the instance lets the snapshot flag be set inside a call chain.
			this.isSnapshot = isSnapshot;
			return this;
		}

		/// <summary>
		/// Объединение множества видов спорта, что является внутренней реализацией
		/// </summary>
		/// <param name="sports">Множество видов спорта</param>
		/// <param name="fromWebSocket">Признак того, что изменения пришли из веб-сокета</param>
		private void MergeSportsInternal(Dictionary<long, SportType> sports, bool fromWebSocket)
		{
			// Sports changes from the socket pass true here, so the list update can tell them
			// apart from snapshot data.
			this.ProcessSportsDictionary( sports, fromWebSocket);

		}

		/// <summary>
		/// Объединение маин-пэйлоад-а, что является внутренней реализацией
		/// </summary>
		/// <param name="mains">Маин-пэйлоад</param>
		private void MergeMainsInternal(Dictionary<long, Dictionary<long, SportEvent.GroupsContainer>> mains)
		{
			this.AddNewMainCoefficients(mains);
		}

		/// <summary>
		/// Объединение экстра-пэйлоад-а, что является внутренней реализацией
		/// </summary>
		/// <param name="extras">Экстра-пэйлоад</param>
		private void MergeExtrasInternal(Dictionary<long, Dictionary<long, SportEvent.GroupsContainer>> extras)
		{
			this.AddNewExtraCoefficients(extras);
		}

		/// <summary>
		/// Метод, проверяющий, что событие <paramref name="sportEvent"/>
		/// имеет имя и отсутствует в <see cref="UnknownEventsIds"/>
		/// </summary>
		/// <param name="sportEvent">Проверяемое событие</param>
		/// <returns>Флаг, показывающий, что событие имеет имя и не найдено в <see cref="UnknownEventsIds"/></returns>
		private bool IsNamedAndNotUnknown(SportEvent sportEvent)
		{
			// An event needs both a non-empty name and an id absent from UnknownEventsIds. A named
			// event still listed as unknown fails this check.
			return !string.IsNullOrEmpty(sportEvent.Name)&& !this.UnknownEventsIds.Contains(sportEvent.Id);
		}

		/// <summary>
		/// Запуск метода <see cref="BetsManager.GetLiveEventsTaskAsync"/>, для инициализации
		/// имён событий, не имеющих имён
		/// </summary>
		private void SynchroniseUnknownEventNames()
		{
			long[] tnarray;
			BetsManager.GetSportsCompletedEventArgs result;
			// The attempt counter also grows when the event is not live or the request throws.
			// After 5 attempts the unknown ids are dropped without names, so the loop always ends.
			int iter = 0;
			//Запуск каждые 3000 миллисекунд, пока остаются события без имени
			while (UnknownEventsIds.Count > 0)
			{
				try
				{
					iter++;

					Task<BetsManager.GetSportsCompletedEventArgs> t;

					//Не более 5 попыток получения имён
					if (iter > 5)
					{
						// At this point 5 sleeps of 3000 ms have already passed, so the calling
						// thread has been blocked for at least 15 s plus request time.
						UnknownEventsIds.Clear();
						return;
					}

					if(this.IsLive)
					{
						tnarray = this.UnknownEventsIds.ToArray();
						t = BetsManager.GetLiveEventsTaskAsync( CancellationToken.None, tnarray, LanguageMapper.CurrentLanguage);
						// The wait blocks the calling thread until the request finishes. Failures
						// inside the task surface as an exception, which is logged below and
						// counted as an attempt.
						t.Wait();
						result = t.Result;
						// On an error reply nothing is removed and no callback fires. The same ids
						// are requested again on the next attempt.
						if (result.Error == null)
						{
							if (result.Reply != null)
							{
								/*
									Линк-скрипт, что в реале является аналогом SelectMany
									справочно - https://msdn.microsoft.com/en-us/library/bb534336(v=vs.110).aspx
								*/
								IEnumerable<SportEvent> tevents = result.Reply
									.Values
									.SelectMany(selectMany => selectMany.Championships.Values)
									.SelectMany(selectManyChamps => selectManyChamps.Events.Values);

								// Only ids that came back in the reply are removed. Ids the server
								// did not return stay for the next attempt.
								foreach (long nameIdentity in tevents.Select(sd => sd.Id).ToList())
								{
									this.UnknownEventsIds.Remove(nameIdentity);
								}
							}
							else
							{
								// A successful reply with no content is taken as final. All
								// pending ids are dropped instead of being retried.
								this.UnknownEventsIds.Clear();
							}
							
							/*
								Событие-делегат, которое является аналогом call-back-а. Служит для того
								, чтобы при получении имён, обновить их
							*/
							if (NamesSynchronisedEvent != null)
								NamesSynchronisedEvent( result.Reply, this);
						}
					}
				}
				catch (Exception ex)
				{
					Logging.Error(ex.Message);
				}
				finally
				{
					// The sleep also runs after the return on the sixth pass and after exceptions.
					// Every attempt is therefore followed by 3000 ms of delay.
					Thread.Sleep(3000);
				}
			}
		}

		/// <summary>
		/// Метод, проверяющий событие <paramref name="sportEvent"/>
		/// на нахождения <see cref="UnknownCoeffsBufferDictionary"/>.
		/// </summary>
		/// <param name="sportEvent">Событие, проверяемое на нахождение в <see cref="UnknownCoeffsBufferDictionary"/></param>
		/// <returns>Флаг, показывающий найдено ли данное событие в <see cref="UnknownCoeffsBufferDictionary"/> или нет</returns>
		private bool HasUnknownCoeffs(SportEvent sportEvent)
		{
			// Only the event id is checked. The buffered coefficients themselves are not
			// inspected.
			return UnknownCoeffsBufferDictionary.ContainsKey(sportEvent.Id);
		}


		/// <summary>
		/// Буфер парных значений: главные (<see cref="Mains"/>)
		/// и дополнительные (<see cref="Extras"/>) коэффициенты
		/// </summary>
		protected class UnknownCoeffsBuffer
		{
			/// <summary>
			/// Словарь главных коэффициентов списков событий
			/// , имеющих параметр ID в качестве ключа и список
			/// <see cref="SportEvent.GroupsContainer"/>
			/// , который содержит списки <see cref="GroupTypeContainer"/>
			/// , определяется группой. <para/>
			/// В итоге получается словарь, определяющий события
			/// , ID которых можно использовать для обращения к самому событию
			/// и в центрированном состоянии к его коэффициентам
			/// </summary>
			private Dictionary<long, SportEvent.GroupsContainer> mains;
			/// <summary>
			/// Словарь дополнительных коэффициентов списков событий
			/// , имеющих параметр ID в качестве ключа и список
			/// <see cref="SportEvent.GroupsContainer"/>
			/// , который содержит списки <see cref="GroupTypeContainer"/>
			/// , определяется группой. <para/>
			/// В итоге получается словарь, определяющий события
			/// , ID которых можно использовать для обращения к самому событию
			/// и в центрированном состоянии к его коэффициентам
			/// </summary>
			private Dictionary<long, SportEvent.GroupsContainer> extras;

			/// <summary>
			/// Словарь главных коэффициентов списков событий
			/// , имеющих параметр ID в качестве ключа и список
			/// <see cref="SportEvent.GroupsContainer"/>
			/// , который содержит списки <see cref="GroupTypeContainer"/>
			/// , определяется группой. <para/>
			/// В итоге получается словарь, определяющий события
			/// , ID которых можно использовать для обращения к самому событию
			/// и в центрированном состоянии к его коэффициентам
			/// </summary>
			public Dictionary<long, SportEvent.GroupsContainer> Mains
			{
				get
				{
					return mains;
				}
				set
				{
					mains = value;
				}
			}
			/// <summary>
			///  Словарь дополнительных коэффициентов списков событий
			/// , имеющих параметр ID в качестве ключа и список
			/// <see cref="SportEvent.GroupsContainer"/>
			/// , который содержит списки <see cref="GroupTypeContainer"/>
			/// , определяется группой. <para/>
			/// В итоге получается словарь, определяющий события
			/// , ID которых можно использовать для обращения к самому событию
			/// и в центрированном состоянии к его коэффициентам
			/// </summary>
			public Dictionary<long, SportEvent.GroupsContainer> Extras
			{
				get
				{
					return extras;
				}
				set
				{
					extras = value;
				}
			}

			/// <summary>
			/// Конструктор, принимающий на вход экземпляры обоих словарей
			/// для корректной инициализации
			/// </summary>
			/// <param name="Mains">Главные коэффициенты <para/>
			/// Словарь коэффициентов списков событий
			/// , имеющих параметр ID в качестве ключа и список
			/// <see cref="SportEvent.GroupsContainer"/>
			/// , который содержит списки <see cref="GroupTypeContainer"/>
			/// , определяется группой. <para/>
			/// В итоге получается словарь, определяющий события
			/// , ID которых можно использовать для обращения к самому событию
			/// и в центрированном состоянии к его коэффициентам
			/// </param>
			/// <param name="Extras">Дополнительные коэффициенты <para/>
			///  Словарь коэффициентов списков событий
			/// , имеющих параметр ID в качестве ключа и список
			/// <see cref="SportEvent.GroupsContainer"/>
			/// , который содержит списки <see cref="GroupTypeContainer"/>
			/// , определяется группой. <para/>
			/// В итоге получается словарь, определяющий события
			/// , ID которых можно использовать для обращения к самому событию
			/// и в центрированном состоянии к его коэффициентам
			/// </param>
			public UnknownCoeffsBuffer(Dictionary<long,SportEvent.GroupsContainer> Mains, Dictionary<long, SportEvent.GroupsContainer> Extras)
			{
				// A null argument is replaced with an empty dictionary, so a new buffer always
				// starts with non-null Mains and Extras.
				this.Mains = Mains != null ? Mains : new Dictionary<long, SportEvent.GroupsContainer>();
				this.Extras = Extras != null ? Extras : new Dictionary<long, SportEvent.GroupsContainer>();
			}
		}
		
		/// <summary>
		/// Предикат, определяющий, является ли сообщение <paramref name="message"/>
		/// доступным для обработки по отношению к последнему <see cref="HttpModifyDate"/>
		/// и к последнему счётчику сообщения <see cref="LastProcessedMessageCounter"/>
		/// </summary>
		/// <param name="message">Сообщение, проверяемое на актуальность</param>
		/// <returns>Актуально(доступно для обработки) ли данное сообщение или нет</returns>
		private bool IsMessageActual(BetsManager.WebSocketMessageReceivedEventArgs message){
			// This must match the filter in ProcessWebSocketBuffer. An equal ModifyDate passes,
			// but an equal Counter does not.
			return message.WebSocketMessageArgs.ModifyDate >= HttpModifyDate &&
				message.WebSocketMessageArgs.Counter > LastProcessedMessageCounter;
		}
	}
}
