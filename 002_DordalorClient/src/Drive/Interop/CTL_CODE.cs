using System;

namespace Dordalor.Client.Drive.Interop
{
	/// <summary>
	/// CTL_CODE can be used directly like:
	/// new CTL_CODE(CTL_CODE.FILE_DEVICE.NETWORK_FILE_SYSTEM, 100, CTL_CODE.METHOD.IN_DIRECT, CTL_CODE.FILE_ACCESS.ANY)
	/// It can also be passed to Kernel32.DeviceIoControl as the control code.
	/// </summary>
	public struct CTL_CODE
	{
		/// <summary>The type of device for the device control function:
		/// FILE_DEVICE_CD_ROM	This value indicates a CD-ROM device.
		/// FILE_DEVICE_CD_ROM_FILE_SYSTEM	This value indicates a CD-ROM file system.
		/// FILE_DEVICE_CONTROLLER	This value indicates a controller.
		/// FILE_DEVICE_DATALINK	This value indicates a data link.
		/// FILE_DEVICE_DFS	This value indicates a Distributed File System (DFS).
		/// FILE_DEVICE_DISK	This value indicates a disk device.
		/// FILE_DEVICE_DISK_FILE_SYSTEM	This value indicates a disk file system.
		/// FILE_DEVICE_FILE_SYSTEM	This value indicates a file system.
		/// FILE_DEVICE_INPORT_PORT	This value indicates an inport port.
		/// FILE_DEVICE_KEYBOARD	This value indicates a keyboard.
		/// FILE_DEVICE_MAILSLOT	This value indicates a mail slot.
		/// FILE_DEVICE_MIDI_IN	This value indicates a MIDI-In device.
		/// FILE_DEVICE_MIDI_OUT	This value indicates a MIDI-Out device.
		/// FILE_DEVICE_MOUSE	This value indicates a mouse.
		/// FILE_DEVICE_MULTI_UNC_PROVIDER	This value indicates a multiple universal naming convention provider.
		/// FILE_DEVICE_NAMED_PIPE	This value indicates a named pipe.
		/// FILE_DEVICE_NETWORK	This value indicates a network device.
		/// FILE_DEVICE_NETWORK_BROWSER	This value indicates a network browser.
		/// FILE_DEVICE_NETWORK_FILE_SYSTEM	This value indicates a network file system.
		/// FILE_DEVICE_NULL	This value indicates a null device.
		/// FILE_DEVICE_PARALLEL_PORT	This value indicates a parallel port.
		/// FILE_DEVICE_PHYSICAL_NETCARD	This value indicates a physical netcard.
		/// FILE_DEVICE_PRINTER	This value indicates a printer.
		/// FILE_DEVICE_SCANNER	This value indicates a scanner.
		/// FILE_DEVICE_SERIAL_MOUSE_PORT	This value indicates a serial mouse port.
		/// FILE_DEVICE_SERIAL_PORT	This value indicates a serial port.
		/// FILE_DEVICE_SCREEN	This value indicates a screen device.
		/// FILE_DEVICE_SOUND	This value indicates a sound card.
		/// FILE_DEVICE_STREAMS	This value indicates a stream.
		/// FILE_DEVICE_TAPE	This value indicates a tape.
		/// FILE_DEVICE_TAPE_FILE_SYSTEM	This value indicates a tape file system.
		/// FILE_DEVICE_TRANSPORT	This value indicates a transport.
		/// FILE_DEVICE_UNKNOWN	This value indicates an unknown device.
		/// FILE_DEVICE_VIDEO	This value indicates a video device.
		/// FILE_DEVICE_VIRTUAL_DISK	This value indicates a virtual disk device.
		/// FILE_DEVICE_WAVE_IN	This value indicates a wave built-in device.
		/// FILE_DEVICE_WAVE_OUT	This value indicates a wave out device.
		/// FILE_DEVICE_8042_PORT	This value indicates a 8042 port device.
		/// FILE_DEVICE_NETWORK_REDIRECTOR	This value indicates a network redirector.
		/// FILE_DEVICE_PARTITION	This value indicates a disk partition.
		/// FILE_DEVICE_STORE - This value indicates a File System for a StorePath 
		/// </summary>
		public enum FILE_DEVICE : uint
		{
			/// <summary>Beep</summary>
			BEEP = 0x00000001,
			/// <summary>CD-ROM</summary>
			CD_ROM = 0x00000002,
			/// <summary>CD-ROM File System</summary>
			CD_ROM_FILE_SYSTEM = 0x00000003,
			/// <summary>Controller</summary>
			CONTROLLER = 0x00000004,
			/// <summary>Data-link</summary>
			DATALINK = 0x00000005,
			/// <summary>DFS</summary>
			DFS = 0x00000006,
			/// <summary>Disk</summary>
			DISK = 0x00000007,
			/// <summary>Disk File System</summary>
			DISK_FILE_SYSTEM = 0x00000008,
			/// <summary>File System</summary>
			FILE_SYSTEM = 0x00000009,
			/// <summary>Inport Port</summary>
			INPORT_PORT = 0x0000000a,
			/// <summary>Keyboard</summary>
			KEYBOARD = 0x0000000b,
			/// <summary>MailSlot</summary>
			MAILSLOT = 0x0000000c,
			/// <summary>MIDI In</summary>
			MIDI_IN = 0x0000000d,
			/// <summary>MIDI Out</summary>
			MIDI_OUT = 0x0000000e,
			/// <summary>Mouse</summary>
			MOUSE = 0x0000000f,
			/// <summary>Multi-UNC Provider</summary>
			MULTI_UNC_PROVIDER = 0x00000010,
			/// <summary>Named Pipe</summary>
			NAMED_PIPE = 0x00000011,
			/// <summary>Network</summary>
			NETWORK = 0x00000012,
			/// <summary>Network Browser</summary>
			NETWORK_BROWSER = 0x00000013,
			/// <summary>Network File System</summary>
			NETWORK_FILE_SYSTEM = 0x00000014,
			/// <summary>NULL</summary>
			NULL = 0x00000015,
			/// <summary>Parallel Port</summary>
			PARALLEL_PORT = 0x00000016,
			/// <summary>Physical Netcard</summary>
			PHYSICAL_NETCARD = 0x00000017,
			/// <summary>Printer</summary>
			PRINTER = 0x00000018,
			/// <summary>Scanner</summary>
			SCANNER = 0x00000019,
			/// <summary>Serial Mouse Port</summary>
			SERIAL_MOUSE_PORT = 0x0000001a,
			/// <summary>Serial Port</summary>
			SERIAL_PORT = 0x0000001b,
			/// <summary>Screen</summary>
			SCREEN = 0x0000001c,
			/// <summary>Sound</summary>
			SOUND = 0x0000001d,
			/// <summary>Streams</summary>
			STREAMS = 0x0000001e,
			/// <summary>Tape</summary>
			TAPE = 0x0000001f,
			/// <summary>Tape File System</summary>
			TAPE_FILE_SYSTEM = 0x00000020,
			/// <summary>Transport</summary>
			TRANSPORT = 0x00000021,
			/// <summary>Unknown</summary>
			UNKNOWN = 0x00000022,
			/// <summary>Video</summary>
			VIDEO = 0x00000023,
			/// <summary>Virtual Disk</summary>
			VIRTUAL_DISK = 0x00000024,
			/// <summary>Wave In</summary>
			WAVE_IN = 0x00000025,
			/// <summary>Wave Out</summary>
			WAVE_OUT = 0x00000026,
			/// <summary>8042 Port</summary>
			PORT_8042 = 0x00000027,
			/// <summary>Network Redirector</summary>
			NETWORK_REDIRECTOR = 0x00000028,
			/// <summary>Partition</summary>
			PARTITION = 0x00000029,
			/// <summary>File system for StorePaths</summary>
			STORE = 0x00000030
		}

		/// <summary>
		/// The file access that is required to request the device control function:
		/// FILE_ANY_ACCESS	Allows a caller to send this device control function from an application that has either read or write access to the device.
		/// FILE_READ_ACCESS	The caller must have read access to the file to send this device control function.
		/// FILE_WRITE_ACCESS	The caller must have write access to the file to send this device control function.
		/// FILE_READ_ACCESS | FILE_WRITE_ACCESS	The caller must have read and write access to the file to send this device control function.
		/// </summary>
		public enum FILE_ACCESS : uint
		{
			/// <summary>Any access</summary>
			ANY = 0x000,
			/// <summary>Read</summary>
			READ = 0x001,
			/// <summary>Write</summary>
			WRITE = 0x002,
		}

		/// <summary>
		/// The type of I/O buffering for the device control function of the file system:
		/// METHOD_BUFFERED The I/O manager allocates system buffer large enough to contain the largest of the input and output buffers for the request. For IOCTL_Xxx and FSCTL_Xxx requests, the I/O manager copies data from the input buffer to the system buffer before passing the request to the driver and copies data from the system buffer to the output buffer before completing the request.
		/// METHOD_IN_DIRECT The I/O manager copies any specified input data to a system buffer before passing the request to the driver. The contents of that system buffer are then copied directly to an MDL (memory descriptor list). For IOCTL_Xxx and FSCTL_Xxx requests, the MDL describes the given output buffer; I/O manager then copies that data from the system buffer to the output buffer.
		/// METHOD_OUT_DIRECT The I/O manager copies any specified input data to a system buffer before passing the request to the driver. The contents of that system buffer are then copied directly to an MDL (memory descriptor list). For IOCTL_Xxx or FSCTL_Xxx requests, user output data is written to the MDL buffer by the driver, and the I/O manager does not copy data to an output or system buffer.
		/// METHOD_NEITHER The I/O manager does not copy the input data to a system buffer. For IOCTL_Xxx and FSCTL_Xxx requests, the I/O manager also does not copy the output data to a system buffer.
		/// </summary>
		public enum METHOD : uint
		{
			/// <summary>Buffered data</summary>
			BUFFERED = 0,
			/// <summary>Input in direct buffer</summary>
			IN_DIRECT = 1,
			/// <summary>Output in direct buffer</summary>
			OUT_DIRECT = 2,
			/// <summary>Neither</summary>
			NEITHER = 3,
		}

		/// <summary>The IO CTL code</summary>
		public uint code;


		/// <summary>
		/// Creates the specified Device control code from its parts. 
		/// </summary>
		/// <param name="deviceType">Type of the device.</param>
		/// <param name="function">The custom function code.</param>
		/// <param name="method">The method of sending.</param>
		/// <param name="access">The required access.</param>
		public CTL_CODE(FILE_DEVICE deviceType, uint function, METHOD method, FILE_ACCESS access)
		{
			// Packs the control code as device type in bits 16 and up, access in bits 14-15,
			// function in bits 2-13 and method in bits 0-1.
			this.code = ((uint)deviceType << 16) | ((uint)access << 14) | (function << 2) | ((uint)method);
		}
	}
}
