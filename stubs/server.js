// Stand-in for the HBClient server, which is the maker's and cannot be had here. For tries and tests only.
// HTTP on 127.0.0.1:HTTP_PORT (default 3000): the REST API (GET /device, PUT /reports/:id), Socket.IO
// (device.init, worklist.ping, worklist.update) and /test/* calls that play the server's side.
// HTTPS on 127.0.0.1:WSS_PORT (default 3443): the HL7 WebSocket endpoints (any path), answering each
// message with an HL7 ACK in an MLLP frame. The self-signed certificate for 127.0.0.1 is made with openssl when
// absent; the program checks it, so Mono must trust it (README).
const fs = require('fs');
const path = require('path');
const http = require('http');
const https = require('https');
const { execFileSync } = require('child_process');
const { Server } = require('socket.io');
const { WebSocketServer } = require('ws');

const HOST = '127.0.0.1';
const HTTP_PORT = Number(process.env.HTTP_PORT || 3000);
const WSS_PORT = Number(process.env.WSS_PORT || 3443);
const devices = JSON.parse(fs.readFileSync(path.join(__dirname, 'devices.json'), 'utf8'));
const worklists = new Map();
let lastId = 0;

function reply(res, status, body) {
  res.writeHead(status, { 'Content-Type': 'application/json' });
  res.end(JSON.stringify(body));
}

function readBody(req) {
  return new Promise((resolve, reject) => {
    let text = '';
    req.on('data', chunk => (text += chunk));
    req.on('end', () => {
      try { resolve(text ? JSON.parse(text) : {}); } catch (e) { reject(e); }
    });
  });
}

const routes = {
  'GET /device': (req, res, device) => {
    if (!device) return reply(res, 401, { message: 'Unknown device token' });
    const { token, ...info } = device;
    reply(res, 200, info);
  },
  'PUT /reports/:id': (req, res, device, id) => {
    const worklist = worklists.get(id);
    if (!device || !worklist || worklist.token !== device.token)
      return reply(res, 404, { message: `No worklist ${id} was sent to this device` });
    worklist.reported = true;
    reply(res, 200, { id, reported: true });
  },
  'POST /test/ping': async (req, res) => {
    const { token, content } = await readBody(req);
    io.to(token).emit('worklist.ping', { created_at: new Date().toISOString(), content });
    reply(res, 200, { sockets: (await io.in(token).fetchSockets()).length });
  },
  'POST /test/worklist': async (req, res) => {
    const { token, files } = await readBody(req);
    const id = String(++lastId);
    worklists.set(id, { token, reported: false });
    io.to(token).emit('worklist.update', {
      id,
      created_at: new Date().toISOString(),
      files: files.map(f => ({ filename: f.filename, content: Buffer.from(f.content).toString('base64') }))
    });
    reply(res, 200, { id });
  },
  'GET /test/worklist/:id': (req, res, device, id) => {
    const worklist = worklists.get(id);
    if (!worklist) return reply(res, 404, { message: `No worklist ${id}` });
    reply(res, 200, { id, reported: worklist.reported });
  },
  'POST /test/hl7': async (req, res) => {
    const { path: wsPath, message } = await readBody(req);
    const clients = [...wss.clients].filter(ws => ws.path === wsPath);
    clients.forEach(ws => ws.send(message));
    reply(res, 200, { clients: clients.length });
  }
};

const server = http.createServer(async (req, res) => {
  const url = new URL(req.url, `http://${HOST}`);
  const token = (/^Bearer (.+)$/.exec(req.headers.authorization || '') || [])[1];
  const device = devices.find(d => d.token === token);
  const parts = url.pathname.split('/');
  const id = parts.pop();
  const route = routes[`${req.method} ${url.pathname}`] || routes[`${req.method} ${parts.join('/')}/:id`];
  console.log(`${req.method} ${url.pathname}`);
  if (!route) return reply(res, 404, { message: 'Not found' });
  try {
    await route(req, res, device, decodeURIComponent(id));
  } catch (e) {
    reply(res, 400, { message: e.message });
  }
});

const io = new Server(server);
io.on('connection', socket => {
  socket.on('device.init', data => {
    const device = devices.find(d => d.token === (data && data.token));
    if (!device) return console.log('device.init: unknown token');
    socket.join(device.token);
    console.log(`device.init: socket ${socket.id} is device ${device.id}`);
  });
});

// HL7 ACK for a received message: MSH with sender and receiver swapped, MSA|AA| with its MSH-10.
function ackFor(message) {
  const segments = message.replace(/[\x0b\x1c]/g, '').split(/\r\n|\r|\n/);
  const f = (segments.find(s => s.startsWith('MSH')) || 'MSH|^~\\&').split('|');
  const now = new Date().toISOString().replace(/\D/g, '').slice(0, 14);
  const msh = ['MSH', f[1], f[4], f[5], f[2], f[3], now, '', 'ACK', `ACK${now}`, f[10] || 'P', f[11] || '2.5'];
  return `\x0b${msh.map(x => x || '').join('|')}\rMSA|AA|${f[9] || ''}\r\x1c\r`;
}

const certFile = path.join(__dirname, 'cert.pem');
const keyFile = path.join(__dirname, 'key.pem');
if (!fs.existsSync(certFile) || !fs.existsSync(keyFile))
  execFileSync('openssl', ['req', '-x509', '-newkey', 'rsa:2048', '-nodes', '-keyout', keyFile, '-out', certFile,
    '-days', '365', '-subj', `/CN=${HOST}`, '-addext', `subjectAltName=IP:${HOST}`], { stdio: 'ignore' });
const tlsServer = https.createServer({ cert: fs.readFileSync(certFile), key: fs.readFileSync(keyFile) });
const wss = new WebSocketServer({ server: tlsServer });
wss.on('connection', (ws, req) => {
  ws.path = req.url;
  console.log(`HL7 WebSocket connected on ${ws.path}`);
  ws.on('message', (data, isBinary) => {
    const ack = ackFor(data.toString('latin1'));
    ws.send(isBinary ? Buffer.from(ack, 'latin1') : ack);
  });
});

server.listen(HTTP_PORT, HOST, () => console.log(`REST and Socket.IO on http://${HOST}:${HTTP_PORT}`));
tlsServer.listen(WSS_PORT, HOST, () => console.log(`HL7 WebSocket endpoints on wss://${HOST}:${WSS_PORT}/any/path`));
